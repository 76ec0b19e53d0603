/*
 * Renames the quality floors of calculation records and FloorInfo entries inside each
 * standard-floor set of the given AnalyseDiffFloors by consecutive run. For each set index from
 * IsInStdSet, GetNewGroup splits that set's floor numbers with a fresh AnalyseDiffFloors and maps
 * each number to its run name, such as "2,4" or "7/9". Records then hold a CloneMyself result
 * carrying the new name, while floors outside every set (-1) keep their names. RegroupQD returns
 * records regrouped by name, and RegroupDE edits and returns its input list.
 */
using CLRBridgeImp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PresentationDatas
{
    public class RegroupMELLALINTree
    {
        public AnalyseDiffFloors _diffStd
        {
            get;
            set;
        }

        public RegroupMELLALINTree(AnalyseDiffFloors diffStd)
        {
            _diffStd = diffStd;
        }

        //重新分组构件
        public IEnumerable<IGrouping<int, SLBDMOneRecN>> RegroupQD(List<SLBDMOneRecN> QdCals)
        {
            List<IGrouping<int, SLBDMOneRecN>> totalReGroup = new List<IGrouping<int, SLBDMOneRecN>>();
            // Keys are set indexes, with -1 for floors outside every set.
            var isQdCalsInReportStd = from xx in QdCals group xx by _diffStd.IsInStdSet(xx.ciFloorRecIndex.strQualityFloor);
            var lstIsQdCalsInReportStd = isQdCalsInReportStd.ToList();
            IEnumerable<IGrouping<int, SLBDMOneRecN>> othrs;
            foreach (var oneKey in lstIsQdCalsInReportStd)
            {
                if (-1 != oneKey.Key)//非异形柱的层,重新按标准层分组,然后按楼层再分组
                {
                    var newMapping = GetNewGroup(oneKey.ToList());
                    // Keys are hash codes of the mapped names, so floors 2, 3 and 4 sharing "2,4"
                    // fall into one group, and ToList runs the grouping before the loop overwrites
                    // the names.
                    othrs = from xx in oneKey.ToList() group xx by newMapping[Convert.ToInt32(xx.ciFloorRecIndex.strQualityFloor)].GetHashCode();
                    var grporOthrs = othrs.ToList();
                    foreach (var oneGr in grporOthrs)
                    {
                        foreach (var oneCalc in oneGr)
                        {
                            //构造一个全新的对象
                            oneCalc.ciFloorRecIndex = oneCalc.ciFloorRecIndex.CloneMyself();
                            // The number is read from the clone's current name before the
                            // overwrite, and the write goes to the clone rather than to the object
                            // the record held.
                            oneCalc.ciFloorRecIndex.strQualityFloor = newMapping[Convert.ToInt32(oneCalc.ciFloorRecIndex.strQualityFloor)];
                        }
                        totalReGroup.Add(oneGr);
                    }
                }
                else//异形柱的层按照楼层分组
                {
                    // Floors outside every set are grouped by the hash code of their unchanged
                    // name.
                    var othrsFloor = from xx in oneKey.ToList() group xx by xx.ciFloorRecIndex.strQualityFloor.GetHashCode();
                    var grpOthrFloor = othrsFloor.ToList();
                    totalReGroup.AddRange(grpOthrFloor);
                }
            }
            return totalReGroup;
        }

        //重新构建标准层的量
        public List<FloorInfo> RegroupDE(List<FloorInfo> FlrInfo)
        {
            var isQdCalsInReportStd = from qdCals in FlrInfo group qdCals by _diffStd.IsInStdSet(qdCals.FloorAttr.strQualityFloor);
            var lstIsQdCalsInReportStd = isQdCalsInReportStd.ToList();

            foreach (var oneKey in lstIsQdCalsInReportStd)
            {
                if (-1 != oneKey.Key)//非异形柱的层,重新按标准层分组,然后按楼层再分组
                {
                    // Records are gathered from every FloorInfo of the set through its attributes,
                    // components on axis and record lists.
                    List<SLBDMOneRecN> allCalc = (from floor in oneKey
                                                  from attr in floor.AttrNames
                                                  from comp in attr._ComponantOnAxis
                                                  from oneCalc in comp._OneCompRecs
                                                  select oneCalc).ToList();
                    // Built from the records rather than the FloorInfo list. A floor number with
                    // no records gets no key, and that floor keeps its own name.
                    var newMapping = GetNewGroup(allCalc);//根据所有的构件分组
                    //修改所有构件的楼层号
                    foreach (var oneCalc in allCalc)
                    {
                        //构造一个全新的对象
                        oneCalc.ciFloorRecIndex = oneCalc.ciFloorRecIndex.CloneMyself();
                        // Every record's floor number has a key, because the mapping was built
                        // from these same records.
                        oneCalc.ciFloorRecIndex.strQualityFloor = newMapping[Convert.ToInt32(oneCalc.ciFloorRecIndex.strQualityFloor)];
                    }
                    //修改所有Floor的楼层号
                    foreach (var oneFlr in oneKey.Where(xx => newMapping.ContainsKey(Convert.ToInt32(xx.FloorAttr.strQualityFloor))))
                    {
                        // FloorInfo objects are edited in place, so the returned list is the input
                        // list.
                        oneFlr.FloorAttr = oneFlr.FloorAttr.CloneMyself();
                        oneFlr.FloorAttr.strQualityFloor = newMapping[Convert.ToInt32(oneFlr.FloorAttr.strQualityFloor)];
                    }
                }
            }
            return FlrInfo;
        }

        //根据楼层的Index来分异形柱子和其它的构件
        private Dictionary<int, string> GetNewGroup(List<SLBDMOneRecN> singleStd)
        {
            // A fresh instance keeps the pooled lists out of _diffStd's _discreteFloors while
            // still letting GetFlrName below name them with slashes.
            AnalyseDiffFloors _diffS = new AnalyseDiffFloors();
            // The numbers are distinct and sorted, as FissionIntFloors needs: 2, 3, 4, 7, 9 split
            // into [2,3,4] and [7,9], mapping 2, 3 and 4 to "2,4" and 7 and 9 to "7/9".
            var cspFlrs = (from xx in singleStd select Convert.ToInt32(xx.ciFloorRecIndex.strQualityFloor)).Distinct().ToList();
            cspFlrs.Sort();
            var groups = _diffS.FissionIntFloors(cspFlrs);
            var mapping = new Dictionary<int, string>();
            foreach (var oneName in cspFlrs)
            {
                var names = from xx in groups where xx.Contains(oneName) select xx;
                if (names.Any())
                {
                    var strName = _diffS.GetFlrName(names.First());
                    mapping.Add(oneName, strName);
                }
            }
            return mapping;
        }

    }
}
