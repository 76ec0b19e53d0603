/*
 * Regex checks for text typed into the settings dialog; each Regex is built on first use and then
 * kept in its field.
 */
using System.Text.RegularExpressions;

namespace PresentationDatas
{
    public class Validators
    {
        Regex _regPositiveInteger;
        Regex _regPositiveFloatS2;
        Regex _regPositiveFloat;

        public bool IsPositiveInteger(string strText)
        {
            if (_regPositiveInteger == null)
            {             
                // Needs digits only, with at least one non-zero digit, so "007" passes while "0"
                // and "" fail.
                _regPositiveInteger = new Regex(@"^[0-9]*[1-9][0-9]*$");
            }

            return _regPositiveInteger.Match(strText).Success;
        }

        public bool IsPositiveIntegerOrZero(string strText)
        {
            // Adds exactly "0"; "00" still fails because it has no non-zero digit.
            return @"0" == strText || IsPositiveInteger(strText);
        }

        public bool ValidatePositiveFloatS2(string strText)
        {
            if (_regPositiveFloatS2 == null)
            {                
                // The whole text must match, with one or two decimals, so a saved limit such as
                // 12.5 passes again when the dialog shows it.
                _regPositiveFloatS2 = new Regex(@"^([1-9]\d*(\.\d\d?)?|0[\.?]\d\d?|0)$");
            }

            return _regPositiveFloatS2.Match(strText).Success; 
        }

        public bool ValidatePositiveFloat(string strText)
        {
            if (_regPositiveFloat == null)
            {               
                // A decimal point is required and zero values are rejected: "1." and "0.05" pass,
                // while "5" and "0.0" fail.
                _regPositiveFloat = new Regex(@"^([1-9]\d*\.\d*|0\.\d*[1-9]\d*)$");
            }

            return _regPositiveFloat.Match(strText).Success;
        }        
    }
}
