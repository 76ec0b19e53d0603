/*
 * Prunes a bill-of-quantities tree by the floors, component categories and name text chosen in a
 * CCInitData. GetFilterConditions turns those selections into a floor set, a flat list of category
 * nodes and a filter string. A null set, a null list or an empty string means that filter is
 * skipped. TraveMELLALINTree then walks the tree level by level and removes items and sub-items
 * whose names lack the text, floor nodes and calculation items outside the floor set, and
 * component records that IsRemove rejects. FilterByNameFloorCats filters the object returned by
 * Clone and then drops emptied nodes, while FilterByNameCatsNoneCopy edits the passed tree
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CLRBridgeImp;

namespace PresentationDatas
{
    /// <summary>
    /// 根据所选构件,楼层统计树得到筛选后的HZB树
    /// </summary>
    public class FilterByConditialCounting
    {
        //根据用户选择的条件筛选树，得到筛选后的HZB树（裁剪副本）
        public MellalinRootTree FilterByNameFloorCats(MellalinRootTree srcTree,CCInitData conditions)
        {
            MellalinRootTree newTree = srcTree.Clone() as MellalinRootTree;
            var filterTuple = GetFilterConditions(conditions);
            TraveMELLALINTree(newTree, filterTuple.Item1, filterTuple.Item2, filterTuple.Item3);
            // Runs only after all removals, because the removals are what leave nodes empty.
            newTree.RemoveEmptyNodesForMELLALIN();
            return newTree;
        }
        //用传入的条件过滤树但是不拷贝树
        public void FilterByNameCatsNoneCopy(MellalinRootTree srcTree, CCInitData conditions)
        {
            var filterTuple = GetFilterConditions(conditions);
            // Passes null for the floor set, so only the category list and the name text are
            // applied here.
            TraveMELLALINTree(srcTree, null, filterTuple.Item2, filterTuple.Item3);
        }
        //条件不包括构件时，只根据楼层和名字过滤
        public MellalinRootTree FilterFloors(MellalinRootTree srcTree,List<string> visibleFlrs)
        {
            MellalinRootTree newTree = srcTree.Clone() as MellalinRootTree;
            foreach (var qdChapter in newTree._QdDeChapters)
            {
                foreach (var qdAttr in qdChapter._QdInfos)
                {
                    // Calculation items, and one level down the floor nodes, are kept only when
                    // strQualityFloor exactly equals an entry of visibleFlrs. An empty list
                    // removes them all.
                    qdAttr.QdCalItems.RemoveAll(xx => !visibleFlrs.Contains(xx.ciFloorRecIndex.strQualityFloor));
                    foreach (var deChapter in qdAttr.DeInfos)
                    {
                        deChapter.FloorNodes.RemoveAll(pd => !visibleFlrs.Contains(pd.FloorAttr.strQualityFloor));
                    }
                }
            }
            return newTree;
        }
        /// <summary>
        /// Each tuple item stays null when its selection reports Empty, and TraveMELLALINTree reads
        /// null as "no filter". The text defaults to an empty string rather than null.
        /// </summary>
        private Tuple<HashSet<string>, List<TreeLikedObject>, string> GetFilterConditions(CCInitData conditions)
        {
            HashSet<string> flrSet = null;
            List<TreeLikedObject> searchOneOf = null;
            string projName =string.Empty;
            if (!conditions._Floors.Empty)
            {
                flrSet = conditions._Floors.GetCheckedFloor();
            }
            if (!conditions._Cats.Empty)
            {
                // Flattens the category tree one level. The result holds the small-category
                // children of every big category, not the big categories themselves.
                searchOneOf = conditions._Cats._subItems.SelectMany(aa => aa._subItems,(aa,bb)=>bb).ToList();
                const int iTableCompID = 12876;
                var tableCat = conditions._Cats._subItems.Where(xx => xx._iTypeId == iTableCompID);
                // The big category with type id 12876 is added itself only when its _checkStat is
                // 1, so IsRemove can find it by that id. If several nodes share the id, only the
                // first is looked at.
                if (tableCat.Any() && tableCat.First()._checkStat==1)
                {
                    searchOneOf.Add(tableCat.First());
                }
            }
            if(conditions._FilterText!=null)
            {
                projName = conditions._FilterText;
            }
            return new Tuple<HashSet<string>,List<TreeLikedObject>,string>(flrSet,searchOneOf,projName);
        }
        private void TraveMELLALINTree(MellalinRootTree filterMe, HashSet<string> flrSet, List<TreeLikedObject> compTree, string projName)
        {
            foreach (var chapter in filterMe._QdDeChapters)
            {
                // Keeps only items whose name contains the text, using an ordinal, case-sensitive
                // match. For example, "AB" keeps "XABY" and drops "Ab".
                if (projName != null && string.Empty!=projName)
                {
                    chapter._QdInfos.RemoveAll(qdAttr => !qdAttr.AttrRecRecQd.strName.Contains(projName));
                } 
                foreach (var qdAttr in chapter._QdInfos)
                {
                    if (projName != null && string.Empty!=projName)
                    {
                        qdAttr.DeInfos.RemoveAll(deAttr => !deAttr.AttrRecRecDe.strName.Contains(projName));
                    } 
                    foreach (var deAttr in qdAttr.DeInfos)
                    {
                        if (flrSet != null)
                        {
                            deAttr.FloorNodes.RemoveAll(pd => !flrSet.Contains(pd.FloorAttr.strQualityFloor));
                        }
                        foreach (var floorAttr in deAttr.FloorNodes)
                        {
                            foreach (var attrName in floorAttr.AttrNames)
                            {
                                // Component groups that are already empty are removed before
                                // record filtering. Groups that the record filter below leaves
                                // empty are not removed at this step.
                                attrName._ComponantOnAxis.RemoveAll(pd => !pd._OneCompRecs.Any());
                                foreach (var compList in attrName._ComponantOnAxis)
                                {
                                    if (compTree != null)
                                    {
                                        compList._OneCompRecs
                                        .RemoveAll(pd => IsRemove(pd,compTree));
                                    }
                                }
                            }
                        }
                    }
                    // Calculation items at this level get the same category test and floor test as
                    // the records inside floor nodes.
                    if (compTree != null)
                    {
                        qdAttr.QdCalItems.RemoveAll(pd => IsRemove(pd,compTree));
                    }
                    if (flrSet != null)
                    {
                        qdAttr.QdCalItems.RemoveAll(pd => !flrSet.Contains(pd.ciFloorRecIndex.strQualityFloor));
                    }
                }
            }
        }

        /// <summary>
        /// Decides by the record's main type (nCompType) and sub type (nSubCompType). A record of
        /// main type 12876 is kept only if a node with that id is in the list.
        /// </summary>
        private bool IsRemove(SLBDMOneRecN oneRec,List<TreeLikedObject> searchLst)
        {
             int iSubType = Convert.ToInt32(oneRec.ciAttrRecIndex.nSubCompType);
             int iMainType = Convert.ToInt32(oneRec.ciComponentRecIndex.nCompType);
            const int iTableCompID = 12876;
            if (iTableCompID == iMainType)
            {
                return !searchLst.Where(xx => xx._iTypeId == iTableCompID).Any();
            }
            // A record with sub type -1 and a different main type is kept when a category of its
            // main type has _checkStat 1. It is also kept when that category's state is nonzero
            // and it has a child named 实体 at state 1.
            if (-1 == iSubType && iSubType != iMainType)//IsMainAttr
            {
                var mainCompType = searchLst.Where(xx => xx._iTypeId == iMainType && xx._checkStat != 0 &&
                    (xx._checkStat == 1 || xx._subItems.Where(yy => yy._nodeName == "实体" && yy._checkStat == 1).Any()));
                return !mainCompType.Any();
            }
            // Any other record needs its main-type category at state 1 or 2, plus a child with the
            // sub type id at state 1. For example, main 5 / sub 7 is kept when category 5 is at 2
            // and its child 7 is at 1.
            var secondOne = searchLst.Where(xx => xx._iTypeId== iMainType &&(xx._checkStat==1||xx._checkStat==2));
            if(!secondOne.Any())
                return true;
            var subComp = secondOne.SelectMany(xx => xx._subItems, (xx, yy) => yy ).Where(xx => xx._iTypeId==iSubType&&xx._checkStat==1);
            return !subComp.Any();
        }
    }
}
