/*
 * Orders DeInfo items by the index string of their attribute record, breaking ties first by the
 * formatted result index of a sampled record and then by that record's MD5 string. TrySort sorts a
 * list in place with this comparer and discards any exception the sort raises.
 */
using CLRBridgeImp;
using System;
using System.Collections.Generic;
using System.Text;

namespace PresentationDatas
{
    public class SortDeInfo : IComparer<DeInfo>
    {
        public int Compare(DeInfo x, DeInfo y)
        {
            int nIndexSort = SortUtils.CompareQdDeIndex(x.AttrRecRecDe.strIndex, y.AttrRecRecDe.strIndex);
            if (nIndexSort == 0)
            {
                String xs = CalStructFormatter.Convert(x.SampleOneRec(x).ciResultRecIndex);
                String ys = CalStructFormatter.Convert(y.SampleOneRec(y).ciResultRecIndex);
                if (xs.CompareTo(ys) == 0)
                {
                    return x.SampleOneRec(x).strMd5.CompareTo(y.SampleOneRec(y).strMd5);
                }
                return xs.CompareTo(ys);
            }
            return nIndexSort;
        }

        public static void TrySort(List<DeInfo> deLst)
        {
            try
            {
                deLst.Sort(new SortDeInfo());
            }
            catch (Exception)
            {
            }
        }
    }
}
