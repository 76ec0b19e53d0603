/*
 * Holds the comparisons behind the list sorts in this namespace. SortUtils sorts lists of grouped
 * SLBDMOneRecN records by a key read from each group's first record, and CompareQdDeIndex orders
 * index strings with empty ones last. CompareDeIndeString splits an index on '-' and compares the
 * parts numerically, one position at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CLRBridgeImp;

namespace PresentationDatas
{
    public static class SortUtils
    {
        /// <summary>
        /// One shared comparer object serves every floor sort, so it is built once when the class
        /// is first used.
        /// </summary>
        static SortTreeNodeObject _strUtil = new SortTreeNodeObject();

        /// <summary>
        /// 排序对象,按楼层排序
        /// </summary>
        public static void SortQdNumFloor(List<IGrouping<int, SLBDMOneRecN>> allGroup)
        {
            allGroup.Sort(
                delegate(IGrouping<int, SLBDMOneRecN> x, IGrouping<int, SLBDMOneRecN> y)
                {
                    // Each group is ranked by its first record only; the other records in a group
                    // do not affect the order.
                    return _strUtil.CompareFloorString(
                        x.First().ciFloorRecIndex.strQualityFloor,
                        y.First().ciFloorRecIndex.strQualityFloor);
                }
            );
        }

        public static void SortQdNumAttrName(List<IGrouping<string, SLBDMOneRecN>> allGroup)
        {
            allGroup.Sort(
                delegate(IGrouping<string, SLBDMOneRecN> x, IGrouping<string, SLBDMOneRecN> y)
                {
                    return x.First().ciAttrRecIndex.strDispName.CompareTo(y.First().ciAttrRecIndex.strDispName);
                }
            );
        }
        
        public static void SortQdNumCompAxis(List<IGrouping<string, SLBDMOneRecN>> allGroup)
        {
            allGroup.Sort(
                delegate(IGrouping<string, SLBDMOneRecN> x, IGrouping<string, SLBDMOneRecN> y)
                {
                    return x.First().ciComponentRecIndex.strAxisPosition.CompareTo(y.First().ciComponentRecIndex.strAxisPosition);
                }
            );
        }

        //特殊的字符串比较 返回0表示x==y
        public static int CompareQdDeIndex(string x, string y)
        {
            // Null and empty count as the same value: two of them compare equal, and one of them
            // sorts after any non-empty index.
            bool xNullOrEmpty = string.IsNullOrEmpty(x);
            bool yNullOrEmpty = string.IsNullOrEmpty(y);
            if (xNullOrEmpty)
            {
                if (yNullOrEmpty)
                {
                    return 0;
                }
            }
            if (xNullOrEmpty)
            {
                return 1;
            }
            if (yNullOrEmpty)
            {
                return -1;
            }

            CompareDeIndeString compObj = new CompareDeIndeString();
            return (compObj.CompareStr(x, y));
        }

    }

    public class CompareDeIndeString
    {
        public int CompareStr(string x, string y)
        {
            //把串按-切开
            List<string> xLst = x.Split('-').ToList();
            List<string> yLst = y.Split('-').ToList();

            int indxCount = xLst.Count();
            int indyCount = yLst.Count();

            // A position is skipped unless both parts are all digits, so "1-a" and "1-b" tie here.
            // Example: "2-10" against "2-9" compares 2 with 2, then 10 with 9, and returns a
            // positive value.
            for (int i = 0; i < indxCount && i < indyCount; i++)
            {
                string a1 = xLst[i];
                string a2 = yLst[i];
                if (IsAllDigit(a1) && IsAllDigit(a2))
                {
                    // Digit parts too large for an int make Convert.ToInt32 throw an
                    // OverflowException, which the TrySort methods discard.
                    int ixx = Convert.ToInt32(GetValidNumber(a1));
                    int iyy = Convert.ToInt32(a2);

                    int cmp = ixx.CompareTo(iyy);
                    if (cmp != 0)
                    {
                        return cmp;
                    }
                }
            }

            // With every shared part equal, the part counts decide: "1-2" sorts before "1-2-3"
            // because 2 parts is fewer than 3.
            if (indxCount == indyCount)
            {
                return 0;
            }
            else if (indxCount <= indyCount)
            {
                return -1;
            }
            return 1;
        }

        bool IsAllDigit(string _string)
        {
            if (string.IsNullOrEmpty(_string))
            {
                return false;
            }
            foreach (char ch in _string)
            {
                if (!char.IsDigit(ch))
                {
                    return false;
                }
            }
            return true;
        }

        //排序 去掉头上都是0的数字
        //0->0 00->0   023->23    23030->23030
        string GetValidNumber(string str)
        {
            str = str.Trim();

            // An all-zero string has no non-zero character for the loop below to find, so it maps
            // straight to "0".
            if (!str.Where(xx => xx != '0').Any())
            {
                return "0";
            }

            //如果不是0开头的直接返回
             int num = 0;
            for (int i = 0; i < str.Count(); i++)
            {
                if (str[i] != '0')
                {
                    num = i;
                    break;
                }
            }
            return str.Substring(num);
        }
    }
}
