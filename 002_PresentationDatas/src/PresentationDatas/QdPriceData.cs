/*
 * Builds an in-memory tree of QD and DE result records read from an XML file, to feed a price-book
 * table. CreateMemoryTree loads the XML root through the base class and runs the base preliminary
 * analysis to get records tagged with chapter names and order numbers. It then fills in missing
 * order numbers and maps each record to a chapter record. Next it splits the records by their
 * _QdOrDe flag and picks a builder by _IsQdOrDeProject: either chapter → QD → DE → floor →
 * attribute name → axis position, or one placeholder chapter and QD holding DE → floor → attribute
 * name → axis position. Finally it generates MD5 codes over the finished tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Linq;

namespace PresentationDatas
{
    /// <summary>
    /// 清单价格书表格数据提供类，保存所有需要用到的数据
    /// </summary>
    public class QdPriceData : TableDataUtilsV2, ITableDataProvider
    {
        /// <summary>
        /// 从记录中创建树结构的内存表示
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public MellalinRootTree CreateMemoryTree(string strPath)
        {
            XElement xLstResults =null;
            try
            {
                xLstResults = base.GetXmlRoot(strPath);
            }
            catch (System.IO.IOException)
            {
                // Only an IOException is caught, and it is handled like a missing root, so the
                // caller gets null; other exception types still propagate.
                xLstResults = null;
            }

            if (xLstResults == null)
            {
                return null;
            }

            // InitializeInternalData runs before PreliminaryAnalysis on every call that got a
            // root; when the root is null, neither runs and the method returns null.
            InitializeInternalData();
            List<ResultWithChapter> lstPreli = PreliminaryAnalysis(xLstResults);
            //对于没有设置排序序号的章节，设置为默认的最大序号 99999， 这样便于在序号转化时区分。
            lstPreli.ForEach(
                xx =>
                {
                    // The placeholder must be written before CreateChapterMapping and the tree
                    // builders run, because both copy _chapterOrderNum into chapter records; e.g.
                    // a record whose order is "" or null reaches them as "99999".
                    if (string.IsNullOrEmpty(xx._chapterOrderNum))
                    {
                        xx._chapterOrderNum = @"99999";
                    }
                }
            );

            //创建树根节点
            MellalinRootTree aResult = new MellalinRootTree();
            // The map is built from all preliminary records, QD and DE alike, before they are
            // split below.
            aResult._Result2Chapter = CreateChapterMapping(lstPreli);

            // Both queries are deferred LINQ, so they filter lstPreli again each time a builder
            // enumerates them; CreateMemoryTreeForQd enumerates allDeCals once per QD group.
            IEnumerable<ResultWithChapter> allQdCals = from xx in lstPreli where xx._QdOrDe select xx;
            IEnumerable<ResultWithChapter> allDeCals = from xx in lstPreli where !xx._QdOrDe select xx;

            //产生树状结构
            if (_IsQdOrDeProject)
            {
                CreateMemoryTreeForQd(allQdCals, allDeCals, aResult);
            }
            else
            {
                // In this branch every DE record goes under a single placeholder chapter and QD
                // node.
                CreateMemoryTreeForDe(allQdCals, allDeCals, aResult);
            }

            GenerateMd5Codes aGenerator = new GenerateMd5Codes();
            // MD5 generation runs only after the builder has finished, so it sees every node the
            // builder added.
            aGenerator.Generate(aResult);
            return aResult;
        }

        /// <summary>
        /// 构造章节映射关系
        /// </summary>
        /// <param name="preliResult"></param>
        /// <returns></returns>
        protected Dictionary<CLRBridgeImp.SLBDMOneRecN, CLRBridgeImp.SQdDeChapterN> CreateChapterMapping(List<ResultWithChapter> preliResult)
        {
            Dictionary<CLRBridgeImp.SLBDMOneRecN, CLRBridgeImp.SQdDeChapterN> aRtn = new Dictionary<CLRBridgeImp.SLBDMOneRecN, CLRBridgeImp.SQdDeChapterN>();
            foreach (ResultWithChapter subResult in preliResult)
            {
                CLRBridgeImp.SQdDeChapterN aChapter = new CLRBridgeImp.SQdDeChapterN();
                aChapter.m_bQdOrDe = subResult._oneRec.ciResultRecIndex.bQDRec;
                // m_iPriKey is the map's size before the insert, so keys run 0, 1, 2… over
                // distinct records. For example, records A, A, B give A→0 and B→1; the second A's
                // chapter object is built and then dropped.
                aChapter.m_iPriKey = Convert.ToInt32(aRtn.Count());
                aChapter.m_wcsName = subResult._strChapter;
                aChapter.m_wcsOrder = subResult._chapterOrderNum;
                // When a record appears twice, only the chapter from its first occurrence is kept.
                if (!aRtn.ContainsKey(subResult._oneRec))
                {
                    aRtn.Add(subResult._oneRec, aChapter);
                }
            }
            return aRtn;
        }

        /// <summary>
        /// 为定额书准备内存数据结构
        /// </summary>
        /// <param name="allQdCals"></param>
        /// <param name="allDeCals"></param>
        /// <param name="rootTree"></param>
        protected void CreateMemoryTreeForDe(IEnumerable<ResultWithChapter> allQdCals, IEnumerable<ResultWithChapter> allDeCals, MellalinRootTree rootTree)
        {
            List<DeInfo> deInfos = new List<DeInfo>();

            //增加一个空的清单节点
            QdInfo aQd = new QdInfo();
            // The list is attached to the QD node while still empty; DeInfo objects added to
            // deInfos in the loop below show up in aQd.DeInfos through the same list.
            aQd.DeInfos = deInfos;
            aQd.AttrRecRecQd = new CLRBridgeImp.SLBDMAttrRecordRecN();
            aQd.QdCalItems = new List<CLRBridgeImp.SLBDMOneRecN>();

            QdDeChapterInfo aNewChapter = new QdDeChapterInfo();
            aNewChapter._QdInfos.Add(aQd);
            // The placeholder chapter gets a fresh SQdDeChapterN whose name and order are never
            // set here.
            aNewChapter._QdDeChapter = new CLRBridgeImp.SQdDeChapterN();
            rootTree._QdDeChapters.Add(aNewChapter);

            //按照定额名称分组
            var DeGroups = from xx in allDeCals group xx by xx._oneRec.ciAttrRecordRecIndex.strName + xx._oneRec.ciAttrRecordRecIndex.strIndex + xx._oneRec.ciAttrRecordRecIndex.strUnit;
            // DE records are grouped by the concatenation of name, index and unit, so records
            // equal in all three share one DeInfo. GroupBy yields keys in order of first
            // appearance, so nodes at every level follow input order.
            foreach (var aDeGroup in DeGroups)
            {
                if (aDeGroup.Any())
                {
                    DeInfo aDe = new DeInfo();
                    deInfos.Add(aDe);
                    // The group's first record supplies the attributes for the whole node; the
                    // floor, attribute-name and axis levels below use the same pattern.
                    aDe.AttrRecRecDe = aDeGroup.First()._oneRec.ciAttrRecordRecIndex;

                    //按照楼层来分组
                    var floorGroups = from xx in aDeGroup group xx by xx._oneRec.ciFloorRecIndex.strQualityFloor;
                    foreach (var floorGroup in floorGroups)
                    {
                        if (floorGroup.Any())
                        {
                            FloorInfo aFloor = new FloorInfo();
                            aDe.FloorNodes.Add(aFloor);
                            // In this builder the floor node stores the result of CloneMyself,
                            // while CreateMemoryTreeForQd assigns ciFloorRecIndex directly.
                            aFloor.FloorAttr = floorGroup.First()._oneRec.ciFloorRecIndex.CloneMyself();

                            //按照属性名称分组
                            var attrNameGroups = from xx in floorGroup group xx by xx._oneRec.ciAttrRecIndex.strDispName;
                            foreach (var attrNameGroup in attrNameGroups)
                            {
                                if (attrNameGroup.Any())
                                {
                                    AttrNameInfo aAttrName = new AttrNameInfo();
                                    aFloor.AttrNames.Add(aAttrName);
                                    aAttrName.AttrRec = attrNameGroup.First()._oneRec.ciAttrRecIndex;

                                    //按照坐标位置分组
                                    var axisGroups = from xx in attrNameGroup group xx by xx._oneRec.ciComponentRecIndex.strAxisPosition;
                                    foreach (var axisGroup in axisGroups)
                                    {
                                        if (axisGroup.Any())
                                        {
                                            SingleComponantOnAxis axisInfo = new SingleComponantOnAxis();
                                            aAttrName._ComponantOnAxis.Add(axisInfo);

                                            axisInfo._CompAttr = axisGroup.First()._oneRec.ciComponentRecIndex;
                                            // At the leaf, every record that shares the DE key,
                                            // floor, attribute display name and axis position is
                                            // kept in _OneCompRecs, in input order.
                                            axisInfo._OneCompRecs = (from xx in axisGroup select xx._oneRec).ToList();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Groups QD records by chapter name and then by QD index. Each QdInfo collects all of its
        /// QD records, plus the DE records whose _ParentQd is one of them, nested as DE index →
        /// floor → attribute name → axis position.
        /// </summary>
        protected void CreateMemoryTreeForQd(IEnumerable<ResultWithChapter> allQdCals, IEnumerable<ResultWithChapter> allDeCals, MellalinRootTree rootTree)
        {
            var chptGroups = from xx in allQdCals group xx by xx._strChapter;
            foreach (var chpt in chptGroups)
            {
                if (chpt.Any())
                {
                    QdDeChapterInfo aNewChapter = new QdDeChapterInfo();
                    rootTree._QdDeChapters.Add(aNewChapter);
                    aNewChapter._QdDeChapter = new CLRBridgeImp.SQdDeChapterN();
                    aNewChapter._QdDeChapter.m_wcsName = chpt.First()._strChapter;
                    aNewChapter._QdDeChapter.m_bQdOrDe = true;
                    // Name and order come from the chapter's first QD record, so if records of one
                    // chapter carry different order numbers, only the first is used; m_iPriKey is
                    // left unset here.
                    aNewChapter._QdDeChapter.m_wcsOrder = chpt.First()._chapterOrderNum;

                    //按照清单细目编号分组
                    var QdGroups = from xx in chpt group xx by xx._oneRec.ciAttrRecordRecIndex.strIndex;
                    foreach (var aQdGroup in QdGroups)
                    {
                        if (aQdGroup.Any())
                        {
                            QdInfo aQd = new QdInfo();
                            aNewChapter._QdInfos.Add(aQd);
                            aQd.AttrRecRecQd = aQdGroup.First()._oneRec.ciAttrRecordRecIndex;
                            // QdCalItems keeps every QD record with this index, not only the first
                            // one that supplied the attributes.
                            aQd.QdCalItems = (from xx in aQdGroup select xx._oneRec).ToList();
                            //按照定额名称分组
                            var DeGroups = from xx in allDeCals where aQdGroup.Contains(xx._ParentQd) group xx by xx._oneRec.ciAttrRecordRecIndex.strIndex;
                            // A DE record falls in this QD when its _ParentQd is contained in the
                            // QD group; DE records whose parent is in no group appear nowhere.
                            // Unlike CreateMemoryTreeForDe, DE records here are grouped by
                            // strIndex alone.
                            foreach (var aDeGroup in DeGroups)
                            {
                                if (aDeGroup.Any())
                                {
                                    DeInfo aDe = new DeInfo();
                                    aQd.DeInfos.Add(aDe);
                                    aDe.AttrRecRecDe = aDeGroup.First()._oneRec.ciAttrRecordRecIndex;

                                    //按照楼层来分组
                                    var floorGroups = from xx in aDeGroup group xx by xx._oneRec.ciFloorRecIndex.strQualityFloor;
                                    foreach (var floorGroup in floorGroups)
                                    {
                                        if (floorGroup.Any())
                                        {
                                            FloorInfo aFloor = new FloorInfo();
                                            aDe.FloorNodes.Add(aFloor);
                                            aFloor.FloorAttr = floorGroup.First()._oneRec.ciFloorRecIndex;

                                            //按照属性名称分组
                                            var attrNameGroups = from xx in floorGroup group xx by xx._oneRec.ciAttrRecIndex.strDispName;
                                            foreach (var attrNameGroup in attrNameGroups)
                                            {
                                                if (attrNameGroup.Any())
                                                {
                                                    AttrNameInfo aAttrName = new AttrNameInfo();
                                                    aFloor.AttrNames.Add(aAttrName);
                                                    aAttrName.AttrRec = attrNameGroup.First()._oneRec.ciAttrRecIndex;

                                                    //按照坐标位置分组
                                                    var axisGroups = from xx in attrNameGroup group xx by xx._oneRec.ciComponentRecIndex.strAxisPosition;
                                                    foreach (var axisGroup in axisGroups)
                                                    {
                                                        if (axisGroup.Any())
                                                        {
                                                            SingleComponantOnAxis axisInfo = new SingleComponantOnAxis();
                                                            aAttrName._ComponantOnAxis.Add(axisInfo);

                                                            axisInfo._CompAttr = axisGroup.First()._oneRec.ciComponentRecIndex;
                                                            // At the leaf, the records are kept in input order,
                                                            // as in the DE-only builder.
                                                            axisInfo._OneCompRecs = (from xx in axisGroup select xx._oneRec).ToList();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }//CreateMemoryTreeForQd
    }
}
