/*
 * Orders floor-name nodes and expands combined floor names into single floors. Compare puts "0"
 * before every other name, then orders names by the lowest floor number each one contains, parsed
 * as an integer. Names with a comma or slash are split through SplitStdFloor first. Any
 * non-numeric part makes Convert.ToInt32 throw FormatException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PresentationDatas
{
    public class SortTreeNodeObject : IComparer<TreeLikedObject>
    {
        public char _szCommaChs;
        public char _szCommaEng;
        public char _szSlash;
        public string _strZero;

        public SortTreeNodeObject()
        {
            _szCommaChs = '，';
            _szCommaEng = ',';
            _szSlash = '/';
            _strZero = "0";
        }

        public int Compare(TreeLikedObject x, TreeLikedObject y)
        {
            return CompareFloorString(x._nodeName, y._nodeName);
        }

        public int CompareFloorString(string x, string y)
        {
            if (x == y)
            {
                return 0;
            }
            if (x == _strZero)
            {
                return -1;
            }
            if (y == _strZero)
            {
                return 1;
            }

            // Example: "2,4" gives 2 and "3" gives 3, so "2,4" sorts first. Names with equal
            // lowest floors, such as "2" and "2/5", compare as 0.
            return GetFirstFloorFromStd2(x).CompareTo(GetFirstFloorFromStd2(y));
        }

        /// <summary>
        /// A name counts as a single, common floor when it holds no full-width comma, no ASCII
        /// comma and no slash.
        /// </summary>
        public bool IsCommonFloor(string strFlr)
        {
            bool isCommFloor = strFlr.Contains(_szCommaChs) || strFlr.Contains(_szCommaEng) || strFlr.Contains(_szSlash);
            return !isCommFloor;
        }

        public int GetFirstFloorFromStd2(string strFlr)
        {
            if (IsCommonFloor(strFlr))
            { return Convert.ToInt32(strFlr); }
            // A comma name with other than two numbers makes SplitStdFloor return an empty list,
            // so First throws InvalidOperationException.
            List<int> ret= SplitStdFloor(strFlr).Select(xx => Convert.ToInt32(xx)).ToList();
            ret.Sort();
            return ret.First();
        }

        public int GetFirstFloorFromStd(string strFlr)
        {
            List<int> ret= null;
            if (strFlr.Contains(_szCommaChs))
            {
                string[] subStr = strFlr.Split(_szCommaChs);
                ret= subStr.Select(xx => Convert.ToInt32(xx)).ToList();
            }
            else if (strFlr.Contains(_szCommaEng))
            {
                string[] subStr = strFlr.Split(_szCommaEng);
                ret= subStr.Select(xx => Convert.ToInt32(xx)).ToList();
            }
            else if (strFlr.Contains(_szSlash))
            {
                string[] subStr = strFlr.Split(_szSlash);
                ret= subStr.Select(xx => Convert.ToInt32(xx)).ToList();
            }

            // Only the first separator found is split on, checked in the order full-width comma,
            // ASCII comma, slash. A name with none of them returns 999999.
            if(ret==null) return 999999;
            ret.Sort();
            return ret.First();
        }

        /// <summary>
        /// A slash name is a list of floors and is returned as split. A comma name is a range and
        /// must hold exactly two numbers, so "5,2" becomes 2, 3, 4, 5. Any other count returns an
        /// empty list. A slash anywhere makes the whole result a plain split.
        /// </summary>
        public List<string> SplitStdFloor(string strFlr)
        {
            List<string> ret = strFlr.Split(_szCommaChs, _szCommaEng, _szSlash).ToList();
            if (strFlr.Contains(_szSlash))
                return ret;
            var ints = ret.Select(xx => Convert.ToInt32(xx)).ToList();
            if (2 != ints.Count())
                return new List<string>();
            ints.Sort();
            List<string> ret2 = new List<string>();
            for (int j = ints.First(); j <= ints.Last(); j++)
            {
                ret2.Add(j.ToString());
            }
            return ret2;
        }

        /// <summary>
        /// A single floor becomes a one-item list. A combined name is expanded by SplitStdFloor and
        /// returned sorted in ascending order.
        /// </summary>
        public List<int> SplitStdFloor2Int(string strFlr)
        {
            if (IsCommonFloor(strFlr))
            {
                List<int> retInts = new List<int>();
                retInts.Add(Convert.ToInt32(strFlr));
                return retInts;
            }

            List<int> ret= SplitStdFloor(strFlr).Select(xx => Convert.ToInt32(xx)).ToList();
            ret.Sort();
            return ret;
        }
    }
}
