/*
 * Reads unit names from ConvertUnits.ini in the application's config folder through the Win32
 * GetPrivateProfileString call, and builds a lookup from each name, plain or prefixed with a
 * multiplier marker, to a unit code. GetRad and NaturalUnit recognise the same markers in a row's
 * unit text, GetRad also stripping the marker and returning its factor.
 */
namespace PresentationDatas
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Runtime.InteropServices;    
    /// <summary>
    /// 也有可能指定自定义的单位
    /// </summary>
    internal class DeUnitInfo
    {
        public int RoundDigitals { get; set; }
        public string FormattingString { get; set; }

        public DeUnitInfo()
        {
            RoundDigitals = 3;
            FormattingString = "0.00";
        }
    }

    public class UnitIniReader
    {
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, byte[] retVal, int size, string filePath);

        public static string ReadString(string Section, string Ident, string Default)
        {
            Byte[] Buffer = new Byte[255];
            // The size passed is 254, one less than the buffer; the call returns the count copied
            // without the terminating null, and copies Default when the key or file is missing.
            int bufLen = GetPrivateProfileString(Section, Ident, Default, Buffer, Buffer.GetUpperBound(0), GetInitFilePath());
            // Code page 0 decodes with the system default ANSI encoding; the unused tail of the
            // buffer is zeros, hence the cut and the null trim.
            string s = System.Text.Encoding.GetEncoding(0).GetString(Buffer);
            s = s.Substring(0, bufLen);
            return s.Trim(new char[] { '\0' });
        }

        /// <summary>
        /// Example: "10m" or "千m" gives false and "m2" gives true, since any text containing one of
        /// the markers counts as scaled.
        /// </summary>
        public static bool NaturalUnit(string unit)
        {
            if (unit.Contains(str10))
                return false;

            if (unit.Contains(str100))
                return false;

            if (unit.Contains(str1000))
                return false;

            if (unit.Contains(strThous))
                return false;

            if (unit.Contains(strTenThous))
                return false;

            return true;
        }

        /// <summary>
        /// 给定行数据，返回单位的倍率，并且去掉单位中的倍率部分
        /// </summary>
        public static double GetRad(MELLALINRowData row_data)
        {
            // Order matters: "1000" contains "100" and "10", so testing shorter markers first
            // would return 10 for "1000m3" and leave "00m3". As written, "1000m3" returns 1000 and
            // leaves "m3"; Replace drops every occurrence of the matched marker only.
            string unit = row_data.units as string;
            string str = strTenThous;
            bool bRet = unit.Contains(str);
            if (bRet)
            {
                row_data.units = unit.Replace(str, "");
                return 10000;
            }

            str = strThous;
            bRet = unit.Contains(str);
            if (bRet)
            {
                row_data.units = unit.Replace(str, "");
                return 1000;
            }
            str = str1000;
            bRet = unit.Contains(str);
            if (bRet)
            {
                row_data.units = unit.Replace(str, "");
                return 1000;
            }

            str = str100;
            bRet = unit.Contains(str);
            if (bRet)
            {
                row_data.units = unit.Replace(str, "");
                return 100;
            }

            str = str10;
            bRet = unit.Contains(str);
            if (bRet)
            {
                row_data.units = unit.Replace(str, "");
                return 10;
            }
            return 1;
        }

        /// <summary>
        /// 返回单位字典信息
        /// key 为中文 或者中文10倍的表现形式 例如 米 对应 m key 为米 和10米
        /// value值为英文单位
        /// </summary>
        public static Dictionary<string, string> GetDictionaryFromIniFile()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();

            AddUnit("m", dic);
            AddUnit("m2", dic);
            AddUnit("m3", dic);

            return dic;
        }

        public static void AddUnit(string strUnit, Dictionary<string, string> dic)
        {
            string strTemp;

            // A missing section yields count "0" and adds nothing; a non-numeric count makes
            // Convert.ToInt32 throw.
            strTemp = UnitIniReader.ReadString(strUnit + "_count", "count", "0");
            for (int i = 1; i <= Convert.ToInt32(strTemp); i++)
            {
                string strIndex = "name_" + i.ToString();
                string value = UnitIniReader.ReadString(strUnit + "_name", strIndex, "0");
                // Example: name "X" under m adds X to m, 10X to 10m, 100X to 100m, 1000X to 1000m
                // and 千X to 1000m. Dictionary.Add throws if a name repeats across entries or
                // units.
                dic.Add(value, strUnit);
                dic.Add(str10 + value, "10" + strUnit);
                dic.Add(str100 + value, "100" + strUnit);
                dic.Add(str1000 + value, "1000" + strUnit);
                dic.Add(strThous + value, "1000" + strUnit);
            }
        }

        static string str10 = "10";
        static string str100 = "100";
        static string str1000 = "1000";

        static string strThous = "千";
        static string strTenThous = "万";
        private static string GetInitFilePath()
        {
            // Plain concatenation relies on ApplicationBase ending with a directory separator.
            string initPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            initPath += "config\\differenceReport\\ConvertUnits.ini";

            return initPath;
        }
    }
}
