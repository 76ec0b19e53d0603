/*
 * Turns the flat calculation records into a report tree and puts its entries in order.
 * GetAllDeInfos groups _CalData.ResultData.sOneRecAry four levels deep: by strMd5, then floor
 * quality, then attribute display name, then component GUID. GetReportTreeModel wraps that single
 * QdInfo in one chapter under a new root. SortDeUnderQd orders pairs of chapter and entry by their
 * index string, then by a formatted result name, then by md5.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using CLRBridgeImp;


namespace PresentationDatas
{
    public class DeProjectDataProvider : TreeDataProvider
    {
        public override MellalinRootTree GetReportTreeModel()
        {
            // _CalData, inherited from TreeDataProvider, must be assigned before this call because
            // GetAllDeInfos reads its results. The top node gets a fresh attribute record, since
            // no single group supplies one.
            QdInfo root = GetAllDeInfos();
            root.AttrRecRecQd = new SLBDMAttrRecordRecN();

            QdDeChapterInfo rtRoot = new QdDeChapterInfo();
            rtRoot._QdInfos.Add(root);
            rtRoot._QdDeChapter = new SQdDeChapterN();

            MellalinRootTree rt = new MellalinRootTree()
            {
                _QdDeChapters = { rtRoot }
            };

            return rt;
        }


        private QdInfo GetAllDeInfos()
        {
            #region mi separate
            QdInfo retval = new QdInfo();

            // GroupBy keeps groups in the order in which their first record appears, so the tree
            // follows the order of sOneRecAry.
            var deRange = from xx in _CalData.ResultData.sOneRecAry
                          group xx by xx.strMd5;

            foreach (var deIter in deRange)
            {
                DeInfo deInfo = new DeInfo();
                retval.DeInfos.Add(deInfo);
                // A group is never empty, so First() cannot fail here. The first record alone
                // supplies the node's attribute record, and each level below repeats this pattern.
                deInfo.AttrRecRecDe = deIter.First().ciAttrRecordRecIndex;
                var floorRange = from xx in deIter
                                 group xx by xx.ciFloorRecIndex.strQualityFloor;

                foreach (var floorIter in floorRange)
                {
                    FloorInfo axisNode = new FloorInfo();

                    deInfo.FloorNodes.Add(axisNode);

                    axisNode.FloorAttr = floorIter.First().ciFloorRecIndex;

                    var attrRange = from xx in floorIter
                                    group xx by xx.ciAttrRecIndex.strDispName;

                    foreach (var attrIter in attrRange)
                    {
                        AttrNameInfo itemNode = new AttrNameInfo();
                        axisNode.AttrNames.Add(itemNode);
                        itemNode.AttrRec = attrIter.First().ciAttrRecIndex;

                        var comRange = from xx in attrIter
                                       group xx by xx.ciComponentRecIndex.strCompGUID;
                        foreach (var compRec in comRange)
                        {
                            SingleComponantOnAxis line = new SingleComponantOnAxis();
                            itemNode._ComponantOnAxis.Add(line);
                            line._CompAttr = compRec.First().ciComponentRecIndex;
                            // The leaf keeps every record of its group. For example, three records
                            // that share md5, floor, display name and component GUID become one
                            // line holding three records.
                            line._OneCompRecs = compRec.ToList();
                        }
                    }
                }
            }

            #endregion
            return retval;
        }
    }

    public class SortDeUnderQd : IComparer<Tuple<SQdDeChapterN, DeInfo>>
    {
        public int Compare(Tuple<SQdDeChapterN, DeInfo> x, Tuple<SQdDeChapterN, DeInfo> y)
        {
            int rtExpect = SortUtils.CompareQdDeIndex(x.Item2.AttrRecRecDe.strIndex, y.Item2.AttrRecRecDe.strIndex);
            // Entries with the same index fall back to the formatted result name of a sample
            // record, and then to that record's md5.
            if (rtExpect == 0)
            {
                string name1 = CalStructFormatter.Convert(x.Item2.SampleOneRec(x.Item2).ciResultRecIndex);
                string name2 = CalStructFormatter.Convert(y.Item2.SampleOneRec(y.Item2).ciResultRecIndex);
                if (name1.CompareTo(name2) == 0)
                {
                    return x.Item2.SampleOneRec(x.Item2).strMd5.CompareTo(y.Item2.SampleOneRec(y.Item2).strMd5);
                }
                else
                {
                    return name1.CompareTo(name2);
                }
            }
            return rtExpect;
        }

        static public void TrySort(List<Tuple<SQdDeChapterN, DeInfo>> srcLst)
        {
            // Any exception from the sort is caught and dropped, so this method never throws, and
            // the list keeps whatever order List.Sort left it in.
            try
            {
                srcLst.Sort(new SortDeUnderQd());
            }
            catch (Exception )
            {
            }
        }
    }
}
