/*
 * Splits a combined floor name into its parts at construction. It tries a full-width comma, then
 * an ASCII comma, then a slash, and uses only the first separator it finds. A name with none of
 * them leaves the list null, which IsNoneCommnon reports as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PresentationDatas
{
    public class NonCommonFloorNames
    {
        private List<string> _subFloors;
        public NonCommonFloorNames(string strFlrName)
        {
            string strSplitFlagChs = @"，";
            string strSplitFlagEng = @",";
            string strSplitFlagSlash = @"/";
            
            if (CheckStdFlr(strFlrName, strSplitFlagChs))
            { return; }
            if (CheckStdFlr(strFlrName, strSplitFlagEng))
            { return; }
            if (CheckStdFlr(strFlrName, strSplitFlagSlash))
            { return; }
        }

        public bool IsNoneCommnon()
        {
            return _subFloors != null;
        }

        public List<string> GetSubFloors()
        {
            return _subFloors;
        }

        private bool CheckStdFlr(string strSrc, string strToken)
        {
            if (!strSrc.Contains(strToken))
            { return false; }
            _subFloors = new List<string>();
            // Empty pieces are dropped, so "3,,5," yields "3" and "5". The pieces are neither
            // trimmed nor parsed.
            var tmpSubFloors = strSrc.Split(new string[] { strToken }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var subStr in tmpSubFloors)
            {
                _subFloors.Add(subStr);
            }
            return true;
        }
    }
}
