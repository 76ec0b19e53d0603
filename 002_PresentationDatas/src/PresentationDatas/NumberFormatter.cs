/*
 * Formats numeric report values according to the saved settings. In natural mode every value uses
 * the NaturalDigits precision. In the other (DE) mode, a unit string is first mapped through the
 * ini-file table in GetRealUnit, then to a DEUnitType through the reversed display-name table, and
 * formatted with that type's configured digits. The constructor builds every lookup table once
 * from SettingDlgData. FormatString can divide the parsed value by the unit's divisor, can round
 * it, or do both, depending on its two flags.
 */
using System.Collections.Generic;
using System.Linq;

namespace PresentationDatas
{
    public class NumberFormatter
    {
        /// <summary>
        /// True means natural-unit mode; the constructor overwrites this default with the setting.
        /// </summary>
        public bool _naturalOrDeMode = true;

        string _formattingStringForNatural;
        /// <summary>
        /// Built only in DE mode and left null in natural mode; only the DE-mode paths read it.
        /// </summary>
        Dictionary<DEUnitType, DeUnitInfo> _deFormatInfo;
        /// <summary>
        /// The reverse of SpecialUnit.GetStringMapping, for example "10m" to Ten_Meter.
        /// </summary>
        Dictionary<string, DEUnitType> _unitNamesMap;
        /// <summary>
        /// Maps unit strings as they appear in reports to the names used for lookup; it is loaded
        /// by UnitIniReader.
        /// </summary>
        Dictionary<string, string> _RealUnitMap;
        Dictionary<DEUnitType, double> _unitdividersMap;

        private int _roundDigitalsForNatural = 2;

        public NumberFormatter(SettingDlgData settingData)
        {
            _naturalOrDeMode = settingData.UseNaturalOrDeUnit;

            _unitNamesMap = new Dictionary<string, DEUnitType>();
            Dictionary<DEUnitType, string> d = settingData.SpecUnits.GetStringMapping();
            foreach (KeyValuePair<DEUnitType, string> p in d)
            {
                // Dictionary.Add throws if two unit types share one display name, so the names
                // from GetStringMapping must stay unique.
                _unitNamesMap.Add(p.Value, p.Key);
            }

            _unitdividersMap = settingData.SpecUnits.GetDividerMapping();

            _RealUnitMap = UnitIniReader.GetDictionaryFromIniFile();

            _roundDigitalsForNatural = settingData.NaturalDigits;

            // For example, NaturalDigits 2 gives the format "0.00".
            _formattingStringForNatural = ConvertNumberToFormat(_roundDigitalsForNatural);

            if (!_naturalOrDeMode)
            {
                _deFormatInfo = new Dictionary<DEUnitType, DeUnitInfo>();
                // This table has no One_Meter, One_Meter2 or One_Meter3 entries, so those units
                // fall back to the natural digits in UnitPrecise and GetDeString.
                Dictionary<DEUnitType, int> de = settingData.SpecUnits.GetResultMapping();
                foreach (KeyValuePair<DEUnitType, int> p in de)
                {
                    DeUnitInfo info = new DeUnitInfo();
                    info.RoundDigitals = p.Value;
                    info.FormattingString = ConvertNumberToFormat(p.Value);
                    _deFormatInfo.Add(p.Key, info);
                }
            }
        }

        /// <summary>
        /// Returns the .NET number format string used for values in the given unit.
        /// </summary>
        public string UnitPrecise(string _strUnit)
        {            
            string strReportUnit = GetRealUnit(_strUnit);
            
            // In natural mode the unit is ignored and every value gets the natural format.
            if (_naturalOrDeMode)
            {
                return _formattingStringForNatural;
            }

            // Unknown units get three decimals here, while GetDeString returns such values
            // unchanged.
            string formatting = "0.000";
            if (!_unitNamesMap.Keys.Contains(strReportUnit))
            {                
                return formatting;
            }

            DEUnitType eType = _unitNamesMap[strReportUnit];            

            DeUnitInfo info = null;
            // This works as a key lookup; the else branch covers unit types with no configured
            // digits.
            var q = from x in _deFormatInfo where x.Key == eType select x;
            if (q.Any())
            {
                info = q.First().Value;
            }
            else
            {
                info = new DeUnitInfo();
                info.RoundDigitals = _roundDigitalsForNatural;
                info.FormattingString = _formattingStringForNatural;
            }

            return info.FormattingString;
        }

        /// <summary>
        /// Converts a row's three quantities in place by multiplying them by the factor from
        /// UnitIniReader.GetRad. This happens only in natural mode and only when NaturalUnit
        /// rejects the row's unit.
        /// </summary>
        public void ToNaturalUnit(MELLALINRowData row_data)
        {
            if (!_naturalOrDeMode)
            {
                return;
            }

            if (!UnitIniReader.NaturalUnit(row_data.units as string))
            {                   
                double rad = UnitIniReader.GetRad(row_data);
                row_data.before_change = (double)row_data.before_change * rad;
                row_data.after_change = (double)row_data.after_change * rad;
                row_data.quantity_diff = (double)row_data.quantity_diff * rad;
            }
        }

        /// <summary>
        /// Falls back to the given string when the ini table has no entry for it.
        /// </summary>
        string GetRealUnit(string strReportUnit)
        {          
            if (_RealUnitMap.ContainsKey(strReportUnit))
            {
                return _RealUnitMap[strReportUnit];
            }  

            return strReportUnit;
        }

        /// <summary>
        /// bCareOfUnitCvt turns on division by the unit divisor, and bCareOfPrecice turns on
        /// rounding and fixed-decimal formatting.
        /// </summary>
        public string FormatString(string srcStr, string strUnit, bool bCareOfUnitCvt, bool bCareOfPrecice)
        {
            string strReportUnit = GetRealUnit(strUnit);

            if (_naturalOrDeMode)
            {
                return FormateResultString(srcStr, _roundDigitalsForNatural, _formattingStringForNatural, strReportUnit, 
                    bCareOfUnitCvt, bCareOfPrecice);
            }

            return GetDeString(srcStr, strReportUnit, bCareOfUnitCvt, bCareOfPrecice);
        }

        string GetDeString(string strDe, string strUnit, bool bCareOfUnitCvt, bool bCareOfPrecice)
        {
            string dst = strDe;

            // A unit that is not a known DE unit returns the source string as it is, without
            // parsing it.
            if (!_unitNamesMap.Keys.Contains(strUnit))
            {                
                return dst;
            }

            DEUnitType eType = _unitNamesMap[strUnit];            

            DeUnitInfo info = null;
            if (_deFormatInfo.ContainsKey(eType))
            {
                info = _deFormatInfo[eType];
            }
            else
            {
                info = new DeUnitInfo();
                info.RoundDigitals = _roundDigitalsForNatural;
                info.FormattingString = _formattingStringForNatural;
            }

            return FormateResultString(strDe, info.RoundDigitals, info.FormattingString, strUnit, 
                bCareOfUnitCvt, bCareOfPrecice);
        }

        string FormateResultString(string srcStr, int iDigit, string formatting, string unitName, bool bCareOfUnitCvt, bool bCareOfPrecice)
        {
            // A divisor of 1 leaves the value unchanged when conversion is off or the unit is
            // unknown.
            double divider = 1f;
            if (bCareOfUnitCvt && (unitName != null && unitName != string.Empty) && _unitNamesMap.Keys.Contains(unitName))
            {
                // For example, "10m2" maps to Ten_Meter2 with divisor 1e7, so "25000000" becomes
                // 2.5, and with 3 digits this gives "2.500".
                divider = System.Convert.ToDouble(_unitdividersMap[_unitNamesMap[unitName]]);
            }          

            double result = System.Convert.ToDouble(srcStr) / divider;
            double dst = result;
            if (bCareOfPrecice)
            {
                // The format string has iDigit decimals, the same count used for rounding, so
                // formatting only pads with zeros, for example 2.5 as "2.500".
                dst = System.Math.Round(result, iDigit);
                return dst.ToString(formatting);
            }
            else
            {
                // Without precision handling, the default ToString is used, so no fixed number of
                // decimals is kept.
                return dst.ToString();
            }
        }

        /// <summary>
        /// Builds a fixed-decimal format: 0 gives "0", and 3 gives "0.000".
        /// </summary>
        string ConvertNumberToFormat(int iNum)
        {
            string strFormat = "0";
            if (iNum == 0)
            {
                return strFormat;
            }
            else
            {
                strFormat += ".";
                for (int i = 0; i < iNum; i++)
                {
                    strFormat += "0";
                }
                return strFormat;
            }
        }
    }
}
