/*
 * Decides whether a report value is highlighted and supplies the related flags, colour and
 * thresholds as strings, all read from ReportSettings. IsHillightItem parses the value and tries
 * the zero, absolute and percentage rules in that order, each gated by its own switch in the
 * settings, and returns "On" as soon as one fires. The percentage rule measures the value against
 * BaseQuant, which defaults to 0.0.
 */
namespace PresentationDatas
{
    using System;
    using CLRBridgeImp;

    public class HillightJudger
    {
        //高亮设定
        public SettingDlgData ReportSettings { get; set; }
        //高亮基准值
        public double         BaseQuant { get; set; }

        //真值
        private const string _hillightOn  = "On";
        //假值
        private const string _hillightOff = "Off";

        public HillightJudger()
        {
            BaseQuant = 0.0;
        }

        //==========================开窗条件判断处理==========================

        //零值高亮.
        public string ConditionZero()
        {
            if (!ReportSettings.HilightZeros)
            {
                return "0";
            }
            else
            {
                return "1";
            }
        }

        //值绝对开窗.
        public string ConditionAbs()
        {
            if (!ReportSettings.HillightExceedingAbs)
            {
                return "0";
            }
            else
            {
                return "1";
            }
        }

        //值比率开窗.
        public string ConditionPer()
        {
            if (!ReportSettings.HillightExceedingPer)
            {
                return "0";
            }
            else
            {
                return "1";
            }
        }

        //==========================取出开窗参数==========================

        //取得高亮颜色.
        public string HighLightColor(bool bHighLight)
        {
            if (bHighLight)
            {
                return "#ff0000";
            }
            else
            {
                return "Transparent";
            }
        }

        //取得开窗参数 - 绝对值开窗参数.
        public string ParamAbs()
        {
            return ReportSettings.ExceedingAbs.ToString();
        }

        //取得开窗参数 - 比率开窗参数.
        public string ParamPer()
        {
            return ReportSettings.ExceedingPercent.ToString();
        }

        //==========================开窗判断==========================
        //判断是否开窗条件是真 或者 判断是否开窗条件是假.
        public string IsHillightItem(string strQuat)
        {
            if (IsHillightItemImp(strQuat))
            {
                return _hillightOn;
            }
            else
            {
                return _hillightOff;
            }
        }

        private bool IsHillightItemImp(string strQuat)
        {
            if (ReportSettings == null)
            {
                return false;
            }

            double dValue = System.Convert.ToDouble(strQuat);

            if (HillightZero(dValue))
            {
                return true;
            }

            if (HillightAbsolutely(dValue))
            {
                return true;
            }

            if (HillightPercentage(dValue))
            {
                return true;
            }

            return false;
        }

        //是否高亮零值.
        private bool HillightZero(double dValue)
        {
            if (!ReportSettings.HilightZeros)
            {
                return false;
            }

            // Since double.Epsilon is the smallest positive double, only an exact zero or negative
            // zero passes.
            if (System.Math.Abs(dValue) < double.Epsilon)
            {
                return true;
            }

            return false;
        }

        //是否按绝对值高亮.
        private bool HillightAbsolutely(double dValue)
        {
            if (!ReportSettings.HillightExceedingAbs)
            {
                return false;
            }

            // The comparison is strict and uses the magnitude: with ExceedingAbs 100, -150 is
            // highlighted and 100 is not.
            return System.Math.Abs(dValue) > ReportSettings.ExceedingAbs;
        }

        //是否按比率高亮.
        private bool HillightPercentage(double dValue)
        {
            if (!ReportSettings.HillightExceedingPer)
            {
                return false;
            }

            // A zero ExceedingPercent makes every value highlight while the percentage switch is
            // on.
            if (System.Math.Abs(ReportSettings.ExceedingPercent) <= double.Epsilon)
            {
                return true;
            }

            // Worked example: BaseQuant 200 and value -30 give 15, which exceeds an
            // ExceedingPercent of 10.
            double dPer = (System.Math.Abs(dValue) / BaseQuant) * 100;
            return (dPer > ReportSettings.ExceedingPercent);
        }
    }
}
