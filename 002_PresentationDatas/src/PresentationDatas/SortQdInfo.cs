/*
 * Orders QdInfo items the same way as the DeInfo comparer: by index string through
 * SortUtils.CompareQdDeIndex, then by the formatted result index of SampleOneQdRec, then by its
 * MD5 string. TrySort sorts a list in place and swallows any exception thrown during the sort.
 */
using CLRBridgeImp;
using System;
using System.Collections.Generic;
using System.Text;

namespace PresentationDatas
{
    public class SortQdInfo : IComparer<QdInfo>
    {
        public int Compare(QdInfo x, QdInfo y)
        {
            int nIndexSort = SortUtils.CompareQdDeIndex(x.AttrRecRecQd.strIndex, y.AttrRecRecQd.strIndex);
            if (nIndexSort == 0)
            {
                String xs = CalStructFormatter.Convert(x.SampleOneQdRec().ciResultRecIndex);
                String ys = CalStructFormatter.Convert(y.SampleOneQdRec().ciResultRecIndex);
                if (xs.CompareTo(ys) == 0)
                {
                    return x.SampleOneQdRec().strMd5.CompareTo(y.SampleOneQdRec().strMd5);
                }
                return xs.CompareTo(ys);
            }
            return nIndexSort;
        }

        public static void TrySort(List<QdInfo> srcLst)
        {
            try
            {
                srcLst.Sort(new SortQdInfo());
            }
            catch (Exception)
            {
            }
        }
    }
}
