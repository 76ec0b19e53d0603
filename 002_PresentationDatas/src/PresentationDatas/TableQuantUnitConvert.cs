/*
 * Converts table quantity values between units. A report unit is first mapped to a real unit
 * through a dictionary read from an INI file. The value is then multiplied by the factor known for
 * that real unit. Init must run before Convert, because both maps stay null until it does.
 */
using System;
using System.Collections.Generic;
using CLRBridgeImp;

namespace PresentationDatas
{
    /// <summary>
    /// 数量文本框的单位转化类，
    /// </summary>
    public class TableQuantUnitConvert
    {
        /// <summary>
        /// 单位名称到乘数的映射
        /// </summary>
        private Dictionary<string, double> _MultiplyMap;

        /// <summary>
        /// 报表单位转换到真正单位的映射表
        /// </summary>
        private Dictionary<string, string> _RealUnitMap;

        /// <summary>
        /// 初始化函数,从文件读取定易算的dll构造所需要的映射关系，并生成实际单位字符串到乘数的映射
        /// </summary>
        public void Init()
        {
            SpecialUnit aUnitProvider = new SpecialUnit();
            //从【除数】到乘数的映射
            Dictionary<DEUnitType, double> multiplyMap = aUnitProvider.GetDividerMapping();
            //从【枚举值】到单位字符串的映射
            Dictionary<DEUnitType, string> unitMap = aUnitProvider.GetStringMapping();
            //根据上述的这两个映射，生成【单位字符串到除数】的映射，因为调用者知道的只是单位字符串
            _MultiplyMap = new Dictionary<string, double>();
            // Only enum values present in both provider maps produce an entry; if two enum values
            // share one unit string, Add throws.
            foreach (KeyValuePair<DEUnitType, string> sub in unitMap)
            {
                if (multiplyMap.ContainsKey(sub.Key))
                {
                    _MultiplyMap.Add(sub.Value, multiplyMap[sub.Key]);
                }
            }
            _RealUnitMap = UnitIniReader.GetDictionaryFromIniFile();
        }

        /// <summary>
        /// 根据报表值获得真正值,如果不能转化的话就原样返回
        /// </summary>
        /// <param name="strReportUnit">报表单位</param>
        /// <returns></returns>
        private string GetRealUnit(string strReportUnit)
        {
            if (_RealUnitMap.ContainsKey(strReportUnit))
            {
                return _RealUnitMap[strReportUnit];
            }
            // A report unit with no INI mapping is used as the real unit unchanged.
            return strReportUnit;
        }

        /// <summary>
        /// 转化给定的单位
        /// </summary>
        /// <param name="inputUnit">输入单位，可能为报表单位</param>
        /// <param name="dOrgValue">原始数值</param>
        /// <returns>转化为真正单位后的数值</returns>
        public double Convert(string inputUnit, double dOrgValue)
        {
            string strRealValue = GetRealUnit(inputUnit);
            if (!NeedConvert(strRealValue))
            {
                // A unit with no known factor behaves as a factor of 1.
                return dOrgValue;
            }
            // For example, if the real unit's factor is 0.001, a value of 2500 becomes 2.5.
            return dOrgValue * _MultiplyMap[strRealValue];
        }

        /// <summary>
        /// 判断给定的单位是否需要转化
        /// </summary>
        /// <param name="strUnit">真正单位</param>
        /// <returns>如果需要转化的话返回真，否则返回假。</returns>
        private bool NeedConvert(string strUnit)
        {
            return _MultiplyMap.ContainsKey(strUnit);
        }
    }
}
