/*
 * Flattens a bill-of-quantities tree (chapters, bill items, quota items, floors, attribute names,
 * components on axes and their calculation records) into report rows that compare quantities
 * before and after a model change. Each entry point first resets the shared running index and
 * tree. It then walks the levels in order, and for each component it sums the calculation results
 * of the records found in Current as the after value and those found in Before as the before
 * value. GetPresentationResult builds a nested MELLALIN_2_3 list with raw number text.
 * GetDataForQdPrice, GetDataForQdNumber and GetDataForDeNumber build IRowData lists for three
 * layouts: they format through a NumberFormatter made from the given settings and fold together
 * rows whose keys are equal. Before, Current and, for the quota walks, _clsCal must be assigned
 * before a call, and several walks sort the tree's lists in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using CLRBridgeImp;

namespace PresentationDatas
{
    /// <summary>
    /// 将清单层级转换成报表的显示列表
    /// </summary>
    public class MELLALINTreeToDisplayListConvertor
    {
        /// <summary>
        /// Holds one bill item's display values while its rows are built, and the same instance
        /// backs every row of that bill item, also through QuotaInfo.Inventory. FillThreeQuants
        /// stores the three quantity members as boxed doubles, and ToNaturalUnit later casts them
        /// back to double, so the two must run in that order.
        /// </summary>
        private class InventoryInfo
        {
            /// <summary>
            /// 章节名
            /// </summary>
            public object chapter { get; set; }
            /// <summary>
            /// 序号
            /// </summary>
            public object Index { get; set; }
            /// <summary>
            /// 项目编码
            /// </summary>
            public object number { get; set; }
            /// <summary>
            /// 项目名字
            /// </summary>
            public object name { get; set; }
            /// <summary>
            /// 项目特征
            /// </summary>
            public object Feature { get; set; }
            /// <summary>
            /// 量差
            /// </summary>
            public object quantitydiff { get; set; }
            /// <summary>
            /// 量变前
            /// </summary>
            public object quantitybefore { get; set; }
            /// <summary>
            /// 量变后
            /// </summary>
            public object quantityafter { get; set; }
            /// <summary>
            /// 单位
            /// </summary>
            public object unit { get; set; }
        }

        /// <summary>
        /// 定额
        /// </summary>
        private class QuotaInfo
        {
            /// <summary>
            /// 清单
            /// </summary>
            public InventoryInfo Inventory { get; set; }
            /// <summary>
            /// 名称
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// 编码
            /// </summary>
            public string number { get; set; }
            /// <summary>
            /// 特征
            /// </summary>
            public string feature { get; set; }
            /// <summary>
            /// 单位
            /// </summary>
            public string units { get; set; }
        }


        /// <summary>
        /// 变化前的模型
        /// </summary>
        private HashSet<SLBDMOneRecN> _before;
        /// <summary>
        /// Records whose results count toward the before quantity. Every sum in this class filters
        /// records with Contains on this set, so it must be assigned before any GetData or
        /// GetPresentationResult call. A record that is in both Before and Current counts on both
        /// sides, so its difference is zero.
        /// </summary>
        public HashSet<SLBDMOneRecN> Before
        {
            get { return _before; }
            set { _before = value; }
        }
        /// <summary>
        /// 变化后的模型
        /// </summary>
        private HashSet<SLBDMOneRecN> _current;
        /// <summary>
        /// Records whose results count toward the after quantity, read the same way as Before. A
        /// record that is in neither set is still walked but adds nothing to either sum.
        /// </summary>
        public HashSet<SLBDMOneRecN> Current
        {
            get { return _current; }
            set { _current = value; }
        }

        /// <summary>
        /// Supplies NeedRematchFloors and DiffStdFloor to GetDataForDeNumber and to the quota rows
        /// of GetDataForQdPrice, so it must be set before those walks reach a quota.
        /// GetDataForQdNumber reads the same flags from the tree's _ClassicDataRef instead.
        /// </summary>
        public ClassicCalData _clsCal { get; set; }

        /// <summary>
        /// 结果，用来暂时存储清单第二种类型的结果
        /// </summary>
        private List<MELLALIN_2_3> _result;
        /// <summary>
        /// 树
        /// </summary>
        private MellalinRootTree _tree;
        /// <summary>
        /// 序号
        /// </summary>
        private int _intXuHao;
        /// <summary>
        /// 定额编号
        /// </summary>
        private string _quotaindex = "";

        /// <summary>
        /// Rebuilt from the settings by each IRowData entry point and used for formatting, unit
        /// precision and natural-unit conversion; GetPresentationResult never touches it.
        /// </summary>
        private NumberFormatter _NumberFmt;
        /// <summary>
        /// Serves GetDiffColor. The entry points refresh its ReportSettings, and GetDataForDeNumber
        /// replaces the instance outright.
        /// </summary>
        private HillightJudger judge;

        /// <summary>
        /// Floor name and component GUID of the row to highlight. While it is null, every row gets
        /// "Transparent".
        /// </summary>
        private Tuple<string,string> _HighLightRow;

        
        /// <summary>
        /// 设置亮显的行
        /// </summary>
        /// <param name="sfloor">楼层名</param>
        /// <param name="sGUID">构件GUID</param>
        public void SetHighLightData(string sfloor,string sGUID)
        {
            // Only the latest pair is kept, and it affects rows built after this call, because
            // each row stores its colour text when it is created.
            _HighLightRow = Tuple.Create(sfloor,sGUID);
        }

          /// <summary>
        /// 量变前使用的亮显的颜色
        /// </summary>
        private string _QuantityDiffColor = "#ff0000";
        /// <summary>
        /// 所在行亮显的颜色
        /// </summary>
        private string _HighLightRowColor = "#0000ff";

        /// <summary>
        /// Component type codes for which GetAttrID keeps the attribute GUID in the id even when
        /// the record has no main attribute GUID.
        /// </summary>
        private HashSet<int> _specialSubComp;

        /// <summary>
        /// Prepares the highlight judge and the four special component type codes; no tree or
        /// record set is assigned here.
        /// </summary>
        public MELLALINTreeToDisplayListConvertor()
        {
            if (null == judge)
            {
                judge = new HillightJudger();
            }
            _specialSubComp = new HashSet<int>();
            _specialSubComp.Add(75);
            _specialSubComp.Add(74);
            _specialSubComp.Add(79);
            _specialSubComp.Add(78);
        }

        /// <summary>
        /// 获取报表的清单部分的显示列表
        /// </summary>
        /// <param name="treeData"></param>
        /// <returns></returns>
        public List<MELLALIN_2_3> GetPresentationResult(MellalinRootTree treeData)
        {
            // Numbering starts at 1 on every call, and a fresh result list is created, so a list
            // returned by an earlier call is not touched.
            _intXuHao = 1;
            _tree = treeData;
            _result = new List<MELLALIN_2_3>();
            // Chapters are walked in the tree's current order; unlike the IRowData entry points,
            // this one does not sort them first.
            ConvertChapterLevelToDisplay();
            return _result;
        }

        private void ConvertChapterLevelToDisplay()
        {
            foreach (var chapterData in _tree._QdDeChapters)
            {
                
                // A chapter row carries only the chapter name, placed in the code column, and has
                // no quantities.
                var toChapter = new MELLALIN_2_3()
                {
                    XiangMuBianMa = chapterData._QdDeChapter.m_wcsName,
                };
                _result.Add(toChapter);
                // The chapter's bill items and all their levels are appended right after the
                // chapter row, so the list reads top-down as chapter, bill item, quota, floor,
                // attribute name, component.
                GetTree_2_3(chapterData);
            }
        }

        #region 建立新的扁平化清单实现方式
        /// <summary>
        /// 报表第一种类型
        /// </summary>
        /// <param name="treeData"></param>
        /// <returns></returns>
        public List<IRowData> GetDataForQdPrice(MellalinRootTree treeData, SettingDlgData _Seting)
        {
            // Shared walk state is reset: the index restarts at 1, the formatter is rebuilt from
            // these settings, and the judge receives the same settings.
            _intXuHao = 1;
            _tree = treeData;
            _NumberFmt = new NumberFormatter(_Seting);
            judge.ReportSettings = _Seting;

            List<IRowData> RowList = new List<IRowData>();
            // Fills RowList chapter by chapter. A bill item with quotas yields its quota rows,
            // merged through AddRowDataToList, and a bill item without quotas yields one summary
            // row.
            GetRowListFromTree(RowList);
            foreach (var it in RowList)
            {
                it.DebugMyself();
            }
            return RowList;
        }

        /// <summary>
        /// Builds a row key of the form component GUID, "&amp;", then the attribute GUID or
        /// nothing. For component GUID "C1" and attribute GUID "A9", a record with a non-empty main
        /// attribute GUID gives "C1&amp;A9". A record without one gives "C1&amp;", unless its
        /// component type is in _specialSubComp, in which case it also gives "C1&amp;A9".
        /// AddRowDataToList matches rows on this id.
        /// </summary>
        private string GetAttrID(SLBDMOneRecN sampleCal)
        {
            // A record with no attribute identity gets an empty id, and such rows still merge with
            // each other when their other key fields match.
            if (sampleCal.ciAttrRecIndex.sAttrIdentity == null)
            {
                return string.Empty;
            }
            string strID = null;
            try
            {
                string strAttrUniID = string.Empty;
                if (null != sampleCal.ciAttrRecIndex.strMainAttrGUID && string.Empty != sampleCal.ciAttrRecIndex.strMainAttrGUID)
                {
                    strAttrUniID = sampleCal.ciAttrRecIndex.sAttrIdentity.strAttrGUID;
                }

                // Convert.ToInt32 on the component type runs inside the try, so a type that does
                // not convert ends in the empty id rather than an exception.
                if (string.Empty == strAttrUniID && _specialSubComp.Contains(Convert.ToInt32(sampleCal.ciComponentRecIndex.nCompType)))
                {
                    strAttrUniID = sampleCal.ciAttrRecIndex.sAttrIdentity.strAttrGUID;
                }
                strID = sampleCal.ciAttrRecIndex.sAttrIdentity.strCompGUID + "&" + strAttrUniID;
            }
            catch (Exception)
            {
                // Any exception while reading the identity fields yields the same empty id as a
                // record without identity.
                strID = string.Empty;
            }
            return strID;
        }

        /// <summary>
        /// 报表第二种类型
        /// </summary>
        /// <param name="treeData"></param>
        /// <returns></returns>
        public List<IRowData> GetDataForQdNumber(MellalinRootTree treeData, SettingDlgData _Seting)
        {
            _intXuHao = 1;
            _tree = treeData;
            _NumberFmt = new NumberFormatter(_Seting);
            judge.ReportSettings = _Seting;

            List<IRowData> RowList = new List<IRowData>();
            // This sorts the tree's chapter list in place, so the caller's MellalinRootTree keeps the
            // new order after this call.
            _tree._QdDeChapters.Sort((x, y) =>
            {
                // Leading zeros are stripped before parsing, and an order made only of zeros
                // becomes "0". For example, "007" and "12" compare as 7 and 12, and "100" sorts
                // after "20", though it would come first as text. The order text must be decimal
                // digits that fit in an int, otherwise Convert.ToInt32 throws. List.Sort is not
                // stable, so chapters with equal orders may come out in either relative order.
                string strx = x._QdDeChapter.m_wcsOrder.TrimStart("0".ToCharArray());
                string stry = y._QdDeChapter.m_wcsOrder.TrimStart("0".ToCharArray());
                if (String.IsNullOrEmpty(strx))
                {
                    strx = "0";
                }
                if (String.IsNullOrEmpty(stry))
                {
                    stry = "0";
                }
                return Convert.ToInt32(strx).CompareTo(Convert.ToInt32(stry));
            });
            foreach (var _QcChapter in _tree._QdDeChapters)
            {
                var InventoryChapterName = _QcChapter._QdDeChapter.m_wcsName;
                // The bill items are reordered in place before numbering, so the index follows the
                // sorted order.
                SortQdInfo.TrySort(_QcChapter._QdInfos);
                foreach (QdInfo _Qd in _QcChapter._QdInfos)
                {
                    InventoryInfo InventoryInfo = new InventoryInfo();
                    InventoryInfo.chapter = InventoryChapterName;
                    // Every bill item takes the next index even when it yields no rows, so the
                    // displayed numbers can have gaps.
                    InventoryInfo.Index = _intXuHao.ToString();
                    _intXuHao++;
                    InventoryInfo.number = _Qd.AttrRecRecQd.strIndex;
                    InventoryInfo.name = _Qd.AttrRecRecQd.strName;
                    // A bill item without calculation items yields no rows in this layout, and its
                    // Feature stays null.
                    if (_Qd.QdCalItems.Any())
                    {
                        var firstOne = _Qd.QdCalItems.First();
                        if (null != firstOne.ciResultRecIndex)
                        {
                            // The bill's feature text comes from the first calculation item's
                            // result alone.
                            InventoryInfo.Feature = CalStructFormatter.Convert(firstOne.ciResultRecIndex);
                        }

                        // Calculation items are split by floor id, which gives one group per
                        // floor.
                        var groupData = (from xx in _Qd.QdCalItems
                                         group xx by Convert.ToInt32(xx.ciFloorRecIndex.lID)).ToList();

                        #region 如果需要重排
                        // When floors must be rematched, the floor-id grouping is discarded and
                        // replaced by RegroupMELLALINTree's grouping of the same items, built from
                        // the tree's standard floor data.
                        if (treeData._ClassicDataRef.NeedRematchFloors)
                        {
                            RegroupMELLALINTree diffRe = new RegroupMELLALINTree(treeData._ClassicDataRef.DiffStdFloor);
                            groupData = diffRe.RegroupQD(_Qd.QdCalItems).ToList();
                        }
                        #endregion

                        // Floor groups are ordered by SortUtils, and each group's floor name is
                        // taken from its first item.
                        SortUtils.SortQdNumFloor(groupData);
                        foreach (var calItemFloorGroups in groupData)
                        {
                            if (calItemFloorGroups.Any())
                            {
                                var FloorName = calItemFloorGroups.First().ciFloorRecIndex.strQualityFloor;
                                // Within a floor, items are grouped by attribute display name and
                                // then by component GUID; each component group becomes one
                                // candidate row.
                                var sortedAttrGroups = (from xx in calItemFloorGroups
                                                        group xx by xx.ciAttrRecIndex.strDispName into xxx
                                                        select xxx).ToList();
                                SortUtils.SortQdNumAttrName(sortedAttrGroups);
                                foreach (var attrNameGroups in sortedAttrGroups)
                                {
                                    if (attrNameGroups.Any())
                                    {
                                        var attrName = attrNameGroups.First().ciAttrRecIndex.strDispName;
                                        var sortedCompGroups = (from xx in attrNameGroups
                                                                group xx by xx.ciComponentRecIndex.strCompGUID into xxx
                                                                select xxx).ToList();

                                        SortUtils.SortQdNumCompAxis(sortedCompGroups);

                                        foreach (var compGroup in sortedCompGroups)
                                        {
                                            if (compGroup.Any())
                                            {
                                                MELLALINRowData aMELLALINRow = new MELLALINRowData();//局部化

                                                var firstComp = compGroup.First().ciComponentRecIndex;

                                                // This layout has no quota columns, so they are set
                                                // to empty strings rather than left null, because
                                                // AddRowDataToList calls Equals on them.
                                                aMELLALINRow.quota_item_features = "";
                                                aMELLALINRow.quota_item_name = "";
                                                aMELLALINRow.quota_number = "";
                                                // The quantities are SigmaQuantTool sums over the
                                                // group's records found in Current and in Before.
                                                // For example, take results 2.0 and 3.0 where both
                                                // records are in Current and only the first is in
                                                // Before: after is 5.0, before is 2.0 and the
                                                // difference is 3.0, prior to formatting.
                                                var currs = compGroup.Where(x1 => _current.Contains(x1)).Sum(x2 => SigmaQuantTool.GetResult(x2.ciResultRecIndex, x2.ciAttrRecordRecIndex));
                                                var befores = compGroup.Where(x1 => _before.Contains(x1)).Sum(x2 => SigmaQuantTool.GetResult(x2.ciResultRecIndex, x2.ciAttrRecordRecIndex));
                                                var unit = _Qd.AttrRecRecQd.strUnit;
                                                aMELLALINRow.conponent_name = attrName;
                                                aMELLALINRow.axis_pos = firstComp.strAxisPosition;
                                                // The id, the axis position and the highlight GUID
                                                // all come from the group's first record.
                                                aMELLALINRow.attr_id = GetAttrID(compGroup.First());
                                                FillThreeQuants(aMELLALINRow, currs, befores, unit);
                                                // The "层" suffix is only for display; the highlight
                                                // check below is passed the bare floor name.
                                                aMELLALINRow.floor_name = FloorName + "层";
                                                aMELLALINRow.units = unit;
                                                aMELLALINRow.inventory_number = InventoryInfo.number;
                                                aMELLALINRow.inventory_item_name = InventoryInfo.name;
                                                aMELLALINRow.inventory_item_features = InventoryInfo.Feature;
                                                aMELLALINRow.index = InventoryInfo.Index;
                                                aMELLALINRow.chapter = InventoryInfo.chapter;
                                                aMELLALINRow.inventory_unit = unit;
                                                aMELLALINRow.highrow = GetHighLightRow(FloorName, firstComp.strCompGUID);
                                                aMELLALINRow.precise = GetUnitPrecise(unit);

                                                // Runs after the quantities and precision have been
                                                // filled, so it receives the formatted values in the
                                                // bill item's unit.
                                                _NumberFmt.ToNaturalUnit(aMELLALINRow);
                                                // A row whose key fields equal an earlier row's is
                                                // added into that row instead of being appended.
                                                AddRowDataToList(RowList, aMELLALINRow);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }

                }
            }

            foreach (var it in RowList)
            {
                it.DebugMyself();
            }
            return RowList;
        }

        /// <summary>
        /// 获取单位精度
        /// </summary>
        /// <param name="Unit"></param>
        /// <returns></returns>
        private string GetUnitPrecise(string Unit)
        {
            // Precision is looked up by unit text from the current formatter, so it follows the
            // settings given to the latest entry point.
            return _NumberFmt.UnitPrecise(Unit);
        }

        /// <summary>
        /// 如果文档该楼层是高亮行，则返回高亮颜色
        /// </summary>
        /// <param name="sFloor"></param>
        /// <returns></returns>
        private string GetHighLightRow(string sFloor,string sGUID)
        {
            // Returns the highlight colour only when both the floor name and the GUID equal the
            // stored pair by exact string equality; otherwise the row gets "Transparent".
            if (null == _HighLightRow)
            {
                return "Transparent";
            }
            if (_HighLightRow.Item1 == sFloor && _HighLightRow.Item2 ==sGUID)
            {
                return _HighLightRowColor;
            }
            return "Transparent";
        }
        #endregion
        /// <summary>
        /// 报表第三种类型
        /// </summary>
        /// <param name="treeData"></param>
        /// <returns></returns>
        public List<IRowData> GetDataForDeNumber(MellalinRootTree treeData, SettingDlgData _Seting)
        {
            // This third layout groups rows by quota rather than by bill item, and the judge is
            // recreated with these settings.
            _tree = treeData;
            _NumberFmt = new NumberFormatter(_Seting);
            judge = new HillightJudger();
            judge.ReportSettings = _Seting;


            // Flattens every quota under every bill item of every chapter. A quota listed under
            // several bill items is visited once per listing.
            var deInfos = from qdChap in treeData._QdDeChapters
                          from qdInfo in qdChap._QdInfos
                          from dds in qdInfo.DeInfos
                          select dds;
            //将定额和它属于的章节信息保存到相关位置
            List<Tuple<SQdDeChapterN, DeInfo>> ForSortChapterOfDe = new List<Tuple<SQdDeChapterN, DeInfo>>();
            foreach (var deItem in deInfos)
            {
                if (!deItem.FloorNodes.Any())
                {
                    continue;
                }
                // A quota's chapter is found through its first record: first floor, first
                // attribute name, first component, then first record. Any empty level, or a record
                // missing from _Result2Chapter, leaves the quota out of this report.
                var floorNode = deItem.FloorNodes.First();
                if (!floorNode.AttrNames.Any())
                {
                    continue;
                }
                var attrNameNode = floorNode.AttrNames.First();
                if (!attrNameNode._ComponantOnAxis.Any())
                {
                    continue;
                }
                var aCompNode = attrNameNode._ComponantOnAxis.First();
                if (!aCompNode._OneCompRecs.Any())
                {
                    continue;
                }
                if (!treeData._Result2Chapter.ContainsKey(aCompNode._OneCompRecs.First()))
                {
                    continue;
                }
                // The chapter used is the one that record maps to, which need not be the chapter
                // whose bill item lists the quota.
                var _chapter = treeData._Result2Chapter[aCompNode._OneCompRecs.First()];
                Tuple<SQdDeChapterN, DeInfo> aTuple = new Tuple<SQdDeChapterN, DeInfo>(_chapter, deItem);
                ForSortChapterOfDe.Add(aTuple);
            }

            #region 将清单定额用章节分割开来，组成几个大组
            // Grouping uses the chapter name, so two chapter objects with the same name land in
            // one group.
            List<IGrouping<string, Tuple<SQdDeChapterN, DeInfo>>> deChapterGroups = (from xxx in ForSortChapterOfDe
                                                                                     group xxx by xxx.Item1.m_wcsName into dddp
                                                                                     select dddp).ToList().Select(deChGroups => deChGroups).ToList();
            #endregion

            #region 对每一个定额章节组进行排序
            // Groups are ordered by the order text of their first entry's chapter, parsed the same
            // way as in the bill layouts.
            deChapterGroups.Sort((x, y) =>
            {
                var xChFirst = x.First();
                var yChFirst = y.First();
                string strx = xChFirst.Item1.m_wcsOrder.TrimStart("0".ToCharArray());
                string stry = yChFirst.Item1.m_wcsOrder.TrimStart("0".ToCharArray());
                if (String.IsNullOrEmpty(strx))
                {
                    strx = "0";
                }
                if (String.IsNullOrEmpty(stry))
                {
                    stry = "0";
                }
                int nx = Convert.ToInt32(strx);
                int ny = Convert.ToInt32(stry);
                return nx.CompareTo(ny);
            });
            #endregion

            #region 产生输出报表
            _intXuHao = 1;

            List<IRowData> RowList = new List<IRowData>();
            foreach (var aGroup in deChapterGroups)
            {
                var theList = aGroup.ToList();
                // The group's entries are reordered before numbering, and the numbering dictionary
                // below is built for this chapter group alone.
                SortDeUnderQd.TrySort(theList);
                var theDes = theList.Select(xx => xx.Item2).ToList();
                var theDict = new Dictionary<DeInfo, int>();
                if (theDes.Any())
                {
                    // The dictionary is requested from the first quota and given the whole group's
                    // quotas. A quota missing from it gets an empty index.
                    theDict = theDes.First().EncodeDeNode(theDes);//把给每个模型用到的定额进行编号
                }
                string strLastIndex = "";
                foreach (Tuple<SQdDeChapterN, DeInfo> aDe in theList)
                {
                    string _quotaindex = string.Empty;
                    if (theDict.ContainsKey(aDe.Item2))
                    {
                        _quotaindex = theDict[aDe.Item2].ToString();
                    }

                    var aAttrRecDe = aDe.Item2.AttrRecRecDe;
                    var unit = aAttrRecDe.strUnit;

                    // With rematching on, RegroupDE supplies a new floor list. Otherwise the
                    // tree's own FloorNodes list is used, and the sort below reorders it in place,
                    // as the attribute and component sorts also do.
                    List<FloorInfo> sortFloors = null;
                    if (_clsCal.NeedRematchFloors)
                    {
                        RegroupMELLALINTree diffRe = new RegroupMELLALINTree(_clsCal.DiffStdFloor);
                        sortFloors = diffRe.RegroupDE(aDe.Item2.FloorNodes);
                    }
                    else
                    {
                        sortFloors = aDe.Item2.FloorNodes;
                    }

                    sortFloors.Sort(new SortFloorInfo());
                    foreach (var aFloor in sortFloors)
                    {
                        // Attribute names are ordered by display name and components by axis
                        // position using string CompareTo, which compares character by character,
                        // so axis "A10" sorts before "A2".
                        aFloor.AttrNames.Sort((x, y) => x.AttrRec.strDispName.CompareTo(y.AttrRec.strDispName));
                        foreach (var aAttrName in aFloor.AttrNames)
                        {
                            aAttrName._ComponantOnAxis.Sort((x, y) => x._CompAttr.strAxisPosition.CompareTo(y._CompAttr.strAxisPosition));
                            foreach (var aComp in aAttrName._ComponantOnAxis)
                            {
                                // A component without records yields no row.
                                if (aComp._OneCompRecs.Any())
                                {
                                    var currs = aComp._OneCompRecs.Where(xx => _current.Contains(xx)).Sum(yy => SigmaQuantTool.GetResult(yy.ciResultRecIndex, yy.ciAttrRecordRecIndex));
                                    var befores = aComp._OneCompRecs.Where(xx => _before.Contains(xx)).Sum(yy => SigmaQuantTool.GetResult(yy.ciResultRecIndex, yy.ciAttrRecordRecIndex));

                                    MELLALINRowData aMELLALINRow = new MELLALINRowData();//局部化
                                    // Quota features come from this component's first record, so
                                    // rows under the same quota can carry different features, and
                                    // differing features keep otherwise equal rows apart when
                                    // merging.
                                    aMELLALINRow.quota_item_features = CalStructFormatter.Convert(aComp._OneCompRecs.First().ciResultRecIndex);
                                    aMELLALINRow.quota_item_name = aDe.Item2.AttrRecRecDe.strName;
                                    aMELLALINRow.quota_number = aDe.Item2.AttrRecRecDe.strIndex;
                                    FillThreeQuants(aMELLALINRow, currs, befores, unit);
                                    aMELLALINRow.conponent_name = aAttrName.AttrRec.strDispName;
                                    aMELLALINRow.axis_pos = aComp._CompAttr.strAxisPosition;
                                    aMELLALINRow.attr_id = GetAttrID(aComp._OneCompRecs.First());
                                    aMELLALINRow.floor_name = aFloor.FloorAttr.strQualityFloor + "层";
                                    aMELLALINRow.units = unit;
                                    aMELLALINRow.chapter = aDe.Item1.m_wcsName;
                                    // The row index is the quota's number from the dictionary. The
                                    // bill columns are left empty, because a row here stands for a
                                    // quota and not for a particular bill item.
                                    aMELLALINRow.index = _quotaindex;
                                    aMELLALINRow.inventory_number = string.Empty;
                                    aMELLALINRow.inventory_item_name = string.Empty;
                                    aMELLALINRow.inventory_item_features = string.Empty;
                                    aMELLALINRow.inventory_unit = unit;
                                    aMELLALINRow.highrow = GetHighLightRow(aFloor.FloorAttr.strQualityFloor, aComp._CompAttr.strCompGUID);
                                    aMELLALINRow.precise = GetUnitPrecise(unit);

                                    _NumberFmt.ToNaturalUnit(aMELLALINRow);
                                    AddRowDataToList(RowList, aMELLALINRow);
                                }
                            }
                        }
                    }

                    if (_quotaindex != strLastIndex)
                    {
                        _intXuHao++;
                    }
                    strLastIndex = _quotaindex;
                }
            }
            #endregion

            return RowList;
        }
               

        /// <summary>
        /// 将数据行加入到List中
        /// </summary>
        private void AddRowDataToList(List<IRowData> listData,MELLALINRowData RowData)
        {

            // This scan is linear over all rows collected so far, so building the list is
            // quadratic in the number of rows. Every entry is cast to MELLALINRowData, and each
            // compared field is dereferenced with Equals. A row of another type, or a null in one
            // of these fields other than the bill features, throws here; a bill item without
            // calculation items of its own has no features.
            var row = listData.Where(
                xx=> 
                    {
                        var aDataRow = xx as MELLALINRowData;
                        bool attr_idSame = (aDataRow).attr_id.Equals(RowData.attr_id);
                        bool floor_nameSame = (aDataRow).floor_name.Equals(RowData.floor_name);
                        bool inventory_item_name = (aDataRow).inventory_item_name.Equals(RowData.inventory_item_name);
                        bool inventory_item_features = object.Equals((aDataRow).inventory_item_features, RowData.inventory_item_features);
                        bool inventory_number = (aDataRow).inventory_number.Equals(RowData.inventory_number);
                        bool units = (aDataRow).units.Equals(RowData.units);
                        bool conponent_name = (aDataRow).conponent_name.Equals(RowData.conponent_name);
                        bool quota_number = (aDataRow).quota_number.Equals(RowData.quota_number);
                        bool quota_item_features = (aDataRow).quota_item_features.Equals(RowData.quota_item_features);
                        return attr_idSame&&floor_nameSame&&inventory_item_name&&inventory_item_features&&inventory_number&&units&&conponent_name&&quota_number&&quota_item_features;
                    });
            // Merging adds the new row's three quantities to the first match and drops its other
            // fields, such as highlight and precision. For example, an existing row holding 1.5,
            // 3.5, 2.0 (difference, after, before) and a new row holding 0.5, 1.0, 0.5 leave one
            // row with 2.0, 4.5, 2.5.
            if (row.Any())
            {
                MELLALINRowData aRow = row.First() as MELLALINRowData;
                // The values added are already formatted and converted by the caller, and the sum
                // is not formatted again.
                aRow.quantity_diff = Convert.ToDouble(aRow.quantity_diff) + Convert.ToDouble(RowData.quantity_diff);
                aRow.after_change = Convert.ToDouble(aRow.after_change) + Convert.ToDouble(RowData.after_change);
                aRow.before_change = Convert.ToDouble(aRow.before_change) + Convert.ToDouble(RowData.before_change);
            }
            else
            {
                // Rows with no match are appended, so the list keeps first-seen order.
                listData.Add(RowData);
            }            
        }
        

        /// <summary>
        /// 处理三个量
        /// </summary>
        private void FillThreeQuants(MELLALINRowData row, double dCurr, double dBefore, string strunits)
        {
            //先把数字格式化
            double dUnitBefore = Convert.ToDouble(_NumberFmt.FormatString(dBefore.ToString(), strunits, true, false));
            double dUnitCurr = Convert.ToDouble(_NumberFmt.FormatString(dCurr.ToString(), strunits, true, false));

            row.after_change = dUnitCurr;
            row.before_change = dUnitBefore;
            row.quantity_diff = Convert.ToDouble(_NumberFmt.FormatString((dUnitCurr - dUnitBefore).ToString(), strunits, false, false));
        }
        /// <summary>
        /// 处理三个量
        /// </summary>
        private void FillThreeQuants(InventoryInfo row, double dCurr, double dBefore, string strunits)
        {
            //先把数字格式化
            double dUnitBefore = Convert.ToDouble(_NumberFmt.FormatString(dBefore.ToString(), strunits, true, false));
            // Same steps as the row overload. The results go into the bill item's object-typed
            // members as boxed doubles, which ToNaturalUnit relies on when it casts them.
            double dUnitCurr = Convert.ToDouble(_NumberFmt.FormatString(dCurr.ToString(), strunits, true, false));

            row.quantitybefore = dUnitBefore;
            row.quantityafter = dUnitCurr;
            row.quantitydiff = Convert.ToDouble(_NumberFmt.FormatString((dUnitCurr - dUnitBefore).ToString(), strunits, false, false));
        }

        /// <summary>
        /// 将树遍历成列表
        /// </summary>
        /// <param name="RowList"></param>
        private void GetRowListFromTree(List<IRowData> RowList)
        {
            // Uses the same chapter ordering as GetDataForQdNumber and likewise reorders the
            // caller's chapter list.
            _tree._QdDeChapters.Sort((x, y) =>
            {
                string strx = x._QdDeChapter.m_wcsOrder.TrimStart("0".ToCharArray());
                string stry = y._QdDeChapter.m_wcsOrder.TrimStart("0".ToCharArray());
                if (String.IsNullOrEmpty(strx))
                {
                    strx = "0";
                }
                if (String.IsNullOrEmpty(stry))
                {
                    stry = "0";
                }
                return Convert.ToInt32(strx).CompareTo(Convert.ToInt32(stry));
            });
            foreach (var _QcChapter in _tree._QdDeChapters)
            {
                var InventoryChapterName = _QcChapter._QdDeChapter.m_wcsName;
                // The chapter name is passed down so that every row built for the chapter can show
                // it.
                GetInventoryList(InventoryChapterName, _QcChapter, RowList);
            }
        }

        /// <summary>
        /// 添加清单栏
        /// </summary>
        /// <param name="InventoryChapter"></param>
        /// <param name="chapterOfQds"></param>
        private void GetInventoryList(string InventoryChapter, QdDeChapterInfo chapterOfQds
            , List<IRowData> RowList)
        {
            // Bill items are sorted in place and then numbered in that order; each one takes an
            // index whether or not it has quotas.
            SortQdInfo.TrySort(chapterOfQds._QdInfos);
            foreach (QdInfo _Qd in chapterOfQds._QdInfos)
            {
                InventoryInfo InventoryInfo = new InventoryInfo();
                InventoryInfo.chapter = InventoryChapter;
                InventoryInfo.Index = _intXuHao.ToString();
                _intXuHao++;
                InventoryInfo.number = _Qd.AttrRecRecQd.strIndex;
                InventoryInfo.name = _Qd.AttrRecRecQd.strName;
                // Bill totals are summed over all of the bill's own calculation items, apart from
                // the quota rows below, so they need not equal the sum of those rows.
                var currs = _Qd.QdCalItems.Where(xx => _current.Contains(xx)).Sum(yy => SigmaQuantTool.GetResult(yy.ciResultRecIndex, yy.ciAttrRecordRecIndex));
                var befores = _Qd.QdCalItems.Where(xx => _before.Contains(xx)).Sum(yy => SigmaQuantTool.GetResult(yy.ciResultRecIndex, yy.ciAttrRecordRecIndex));
                if (_Qd.QdCalItems.Count() > 0)
                {
                    var firstOne = _Qd.QdCalItems.First();
                    if (null != firstOne.ciResultRecIndex)
                    {
                        InventoryInfo.Feature = CalStructFormatter.Convert(firstOne.ciResultRecIndex);
                    }
                }
                // The unit is stored before formatting and conversion. ToNaturalUnit may replace
                // it, and later rows read their inventory unit and precision from
                // InventoryInfo.unit afterwards.
                InventoryInfo.unit = _Qd.AttrRecRecQd.strUnit;

                // This must come before the conversion, because the three quantity members hold
                // doubles only once this call has run.
                FillThreeQuants(InventoryInfo, currs, befores, _Qd.AttrRecRecQd.strUnit);

                //转换成自然单位
                ToNaturalUnit(InventoryInfo);

                // A bill with quotas appears only through its quota rows, each carrying the bill's
                // totals; a bill without quotas gets a single summary row.
                if (_Qd.DeInfos.Count > 0)
                {
                    SortDeInfo.TrySort(_Qd.DeInfos);
                    // _quotaindex is shared with GetFloorNodeInfo, which stamps it on every row.
                    // It is reset for each bill item, and when a quota has no entry from EncodeDe
                    // it keeps the previous quota's number.
                    _quotaindex = "";
                    _Qd.EncodeDe();
                    foreach (DeInfo _deInfo in _Qd.DeInfos)
                    {
                        if (_Qd.EncodeDe().ContainsKey(_deInfo))
                        {
                            _quotaindex = _Qd.EncodeDe()[_deInfo].ToString();
                        }
                        GetQuotaList(
                            InventoryInfo,
                            _deInfo,
                            RowList);
                    }
                }
                else
                {
                    GetInventoryRowData(InventoryInfo,RowList);
                }
            }
        }

        /// <summary>
        /// 转换成自然单位
        /// </summary>
        private void ToNaturalUnit(InventoryInfo __InventorInfo)
        {
            // Nothing changes unless the formatter's natural mode flag is set.
            if (false == _NumberFmt._naturalOrDeMode)
            {
                return;
            }

            // For a unit that is not natural, GetRad is given a temporary row holding the unit and
            // returns a ratio that multiplies all three quantities. For example, with a ratio of
            // 0.01, before 250 and after 300 become 2.5 and 3, and the difference 50 becomes 0.5.
            if (false == UnitIniReader.NaturalUnit(__InventorInfo.unit as string))
            {
                MELLALINRowData __data = new MELLALINRowData();
                __data.units = __InventorInfo.unit;
                double qfBili = UnitIniReader.GetRad(__data);
                __InventorInfo.quantitybefore = ((double)__InventorInfo.quantitybefore) * qfBili;
                __InventorInfo.quantityafter = ((double)__InventorInfo.quantityafter) * qfBili;
                __InventorInfo.quantitydiff = ((double)__InventorInfo.quantitydiff) * qfBili;
                // The unit is read back from the temporary row after GetRad, so whatever unit
                // GetRad leaves there replaces the bill's unit.
                __InventorInfo.unit = __data.units;//必须在后面
            }
        }

        /// <summary>
        /// 获取清单数据行
        /// </summary>
        /// <param name="inventorinfo"></param>
        private void GetInventoryRowData(InventoryInfo inventorinfo, List<IRowData> RowList)
        {
            // This is the summary row for a bill without quotas. The bill columns hold the
            // converted totals, the component and quota columns are blank or zero, and
            // quotadata_show is 0.0, whereas quota rows have 1.0.
            MELLALINPriceRowData _data = new MELLALINPriceRowData();
            _data.chapter = inventorinfo.chapter;
            _data.index = inventorinfo.Index;
            _data.inventory_number = inventorinfo.number;
            _data.inventory_item_name = inventorinfo.name;
            _data.inventory_item_features = inventorinfo.Feature;
            _data.Inventory_quantity_diff = inventorinfo.quantitydiff;
            _data.Inventory_before_change = inventorinfo.quantitybefore;
            _data.Inventory_after_change = inventorinfo.quantityafter;
            _data.inventory_unit = inventorinfo.unit;
            // Both precisions come from the bill's unit, possibly converted, because this row has
            // no quota unit.
            _data.InventoryPrecise = GetUnitPrecise(inventorinfo.unit as string);       

            _data.axis_pos = string.Empty;
            _data.attr_id = string.Empty;
            _data.units = string.Empty;
            _data.quantity_diff = 0.0;
            _data.before_change = 0.0;
            _data.after_change = 0.0;
            _data.precise = GetUnitPrecise(inventorinfo.unit as string);
            _data.highrow = string.Empty;
            
            _data.conponent_name = string.Empty;            
            _data.floor_name = string.Empty;

            _data.quota_item_name = string.Empty;
            _data.quota_item_features = string.Empty;
            _data.quota_number = string.Empty;

            _data.quotadata_show = GetQuotaShow(false);
            _data.quotaindex = string.Empty;

            // Added directly rather than through AddRowDataToList, so summary rows are never
            // merged.
            RowList.Add(_data);
        }

        /// <summary>
        /// 获取定额行数据
        /// </summary>
        /// <param name="aDe"></param>
        private void GetQuotaList(InventoryInfo Info,DeInfo aDe, List<IRowData> RowList)
        {
            // Holds the quota-level values shared by every row under this quota, plus a link back
            // to the bill's InventoryInfo for the bill columns.
            QuotaInfo _QuotaInfo = new QuotaInfo();
            _QuotaInfo.Inventory = Info;
            _QuotaInfo.number = aDe.AttrRecRecDe.strIndex;
            _QuotaInfo.name = aDe.AttrRecRecDe.strName;
            _QuotaInfo.units = aDe.AttrRecRecDe.strUnit;
            var sshits = from xx in aDe.FloorNodes//该定额下的构件的工程量
                         from xx1 in xx.AttrNames
                         from xx2 in xx1._ComponantOnAxis
                         from xx3 in xx2._OneCompRecs
                         select xx3;

            // Features become the first non-empty CalStructFormatter text across the quota's
            // records in tree order. If all are empty, the last one tried is kept, and with no
            // records the feature stays null.
            foreach (var xx4 in sshits)
            {
                var xx5 = xx4.ciResultRecIndex;
                _QuotaInfo.feature = CalStructFormatter.Convert(xx5);
                if (_QuotaInfo.feature.Count() > 0)
                {
                    break;
                }
            }

            #region 如果需要重排
            // Rematching builds and sorts a new floor list. Otherwise the quota's own FloorNodes
            // are sorted in place, which changes the tree.
            if (_clsCal.NeedRematchFloors)
            {
                RegroupMELLALINTree diffRe = new RegroupMELLALINTree(_clsCal.DiffStdFloor);
                var sortFloors = diffRe.RegroupDE(aDe.FloorNodes);
                sortFloors.Sort(new SortFloorInfo());
                foreach (FloorInfo aFloor in sortFloors)
                {
                    GetFloorNodeInfo(_QuotaInfo,
                        aFloor, RowList);
                }
            }
            else
            {
                aDe.FloorNodes.Sort(new SortFloorInfo());
                foreach (FloorInfo aFloor in aDe.FloorNodes)
                {
                    GetFloorNodeInfo(_QuotaInfo,
                        aFloor, RowList);
                }
            }
            #endregion
        }

        /// <summary>
        /// 获取树名称
        /// </summary>
        /// <param name="chapterOfQds"></param>
        private void GetTree_2_3(QdDeChapterInfo chapterOfQds)
        {
            // Adds one row per bill item with index, code, name and unit, followed by its quotas
            // and their levels. Quantities here are raw double.ToString text, with no formatting
            // or unit conversion.
            foreach (QdInfo _Qd in chapterOfQds._QdInfos)
            {
                MELLALIN_2_3 _mellalin = new MELLALIN_2_3();
                // The index carries on across chapters, because GetPresentationResult resets it
                // once per call.
                _mellalin.XuHao = _intXuHao.ToString();
                _intXuHao++;
                _mellalin.XiangMuBianMa = _Qd.AttrRecRecQd.strIndex;
                _mellalin.XiangMuName = _Qd.AttrRecRecQd.strName;
                _mellalin.DanWei = _Qd.AttrRecRecQd.strUnit;

                var currs = _Qd.QdCalItems.Where(xx => _current.Contains(xx)).Sum(yy => SigmaQuantTool.GetResult(yy.ciResultRecIndex, yy.ciAttrRecordRecIndex));
                var befores = _Qd.QdCalItems.Where(xx => _before.Contains(xx)).Sum(yy => SigmaQuantTool.GetResult(yy.ciResultRecIndex, yy.ciAttrRecordRecIndex));
                if (_Qd.QdCalItems.Count() > 0)
                {
                    var firstOne = _Qd.QdCalItems.First();
                    if (null != firstOne.ciResultRecIndex)
                    {
                        _mellalin.Feature = CalStructFormatter.Convert(firstOne.ciResultRecIndex);
                    }
                }
                // The difference is after minus before; for example, after 12.5 and before 10 give
                // "2.5".
                double dDiff = currs - befores;
                _mellalin.LiangCha =  dDiff.ToString();
                _mellalin.LiangBianHou = currs.ToString();
                _mellalin.LiangBianQian = befores.ToString();

                _result.Add(_mellalin);
                // Quotas are taken in the list's current order, since no sort is applied in this
                // layout.
                foreach (DeInfo aDe in _Qd.DeInfos)
                {
                    GetDeInfo(aDe);
                }
            }
        }

        /// <summary>
        /// 获取定额名
        /// </summary>
        /// <param name="aDe"></param>
        private void GetDeInfo(DeInfo aDe)
        {
            // Quota rows get no index, and the code column holds the quota number.
            MELLALIN_2_3 _mellalin = new MELLALIN_2_3();
            _mellalin.XuHao = "";
            _mellalin.XiangMuBianMa = aDe.AttrRecRecDe.strIndex;
            _mellalin.XiangMuName = aDe.AttrRecRecDe.strName;
            _mellalin.DanWei = aDe.AttrRecRecDe.strUnit;

            // sshits is a deferred query, so the feature loop and the two sums each walk the tree
            // again. The feature loop stops at the first non-empty text.
            var sshits = from xx in aDe.FloorNodes//该定额下的构件的工程量
                         from xx1 in xx.AttrNames
                         from xx2 in xx1._ComponantOnAxis
                         from xx3 in xx2._OneCompRecs
                         select xx3;

            foreach (var xx4 in sshits)
            {
                var xx5 = xx4.ciResultRecIndex;
                _mellalin.Feature = CalStructFormatter.Convert(xx5);
                if (_mellalin.Feature.Count() > 0)
                {
                    break;
                }
            }

            var currs = sshits.Where(xx2 => _current.Contains(xx2)).Sum(xx3 => SigmaQuantTool.GetResult(xx3.ciResultRecIndex, xx3.ciAttrRecordRecIndex));
            var befores = sshits.Where(xx2 => _before.Contains(xx2)).Sum(xx3 => SigmaQuantTool.GetResult(xx3.ciResultRecIndex, xx3.ciAttrRecordRecIndex));
            _mellalin.LiangCha = Convert.ToString((currs - befores));
            _mellalin.LiangBianHou = currs.ToString();
            _mellalin.LiangBianQian = befores.ToString();

            _result.Add(_mellalin);
            // Floors are taken in their current order, but the attribute names and components
            // below them are sorted in place.
            foreach (FloorInfo aFloor in aDe.FloorNodes)
            {
                GetFloorNodeInfo(aFloor,_mellalin.DanWei);
            }
        }

        /// <summary>
        /// 获取楼层节点名
        /// </summary>
        /// <param name="aFloor"></param>
        private void GetFloorNodeInfo(FloorInfo aFloor,string UnitFromDe)
        {
            MELLALIN_2_3 _mellalin = new MELLALIN_2_3();
            // Uses strEngFloor, whereas the IRowData layouts use strQualityFloor.
            _mellalin.XiangMuName = aFloor.FloorAttr.strEngFloor + "层";//这里只显示的是真实楼层名加层，无自定义
            var sshits = from xx1 in aFloor.AttrNames
                         from xx2 in xx1._ComponantOnAxis
                         from xx3 in xx2._OneCompRecs
                         select xx3;
            // Floor totals sum every record under all attribute names and components of the floor.
            var currs = sshits.Where(x2 => _current.Contains(x2)).Sum(xx3 => SigmaQuantTool.GetResult(xx3.ciResultRecIndex, xx3.ciAttrRecordRecIndex));
            var befores = sshits.Where(x2 => _before.Contains(x2)).Sum(xx3 => SigmaQuantTool.GetResult(xx3.ciResultRecIndex, xx3.ciAttrRecordRecIndex));

            double dDiff = currs - befores;
            _mellalin.LiangCha = dDiff.ToString();
            _mellalin.LiangBianQian = befores.ToString();
            _mellalin.LiangBianHou = currs.ToString();
            _mellalin.DanWei = UnitFromDe;

            _result.Add(_mellalin);

            // The sort runs after the floor row is added, so it affects only the order of the
            // child rows, and it reorders the tree's own list.
            aFloor.AttrNames.Sort((x, y) => x.AttrRec.strDispName.CompareTo(y.AttrRec.strDispName));

            foreach (AttrNameInfo aAttr in aFloor.AttrNames)
            {
                GetAttrInfo(aAttr,_mellalin.DanWei);
            }
        }

        /// <summary>
        /// Builds GetDataForQdPrice rows for one floor of a quota. Each component with records
        /// gives one candidate row, holding its quantities in the quota's unit together with the
        /// quota's fields and the bill's totals.
        /// </summary>
        private void GetFloorNodeInfo(QuotaInfo _QuotaInfo,
            FloorInfo aFloor, List<IRowData> RowList)
        {
            string xiangMuName = aFloor.FloorAttr.strQualityFloor;
            #region find how many records
            var sshits = from xx1 in aFloor.AttrNames
                         from xx2 in xx1._ComponantOnAxis
                         from xx3 in xx2._OneCompRecs
                         select xx3;
            #endregion

            #region different component list
            // Attribute names and components are walked in their current order, without the
            // sorting that the other layouts apply.
            foreach (var aAttr in aFloor.AttrNames)//属性名
            {
                var xiangMuName2 = aAttr.AttrRec.strDispName;
                foreach (SingleComponantOnAxis aComp in aAttr._ComponantOnAxis)//构件
                {
                    if (aComp._OneCompRecs.Any())
                    {
                        MELLALINPriceRowData _data = new MELLALINPriceRowData();
                        _data.conponent_name = xiangMuName2;
                        _data.axis_pos = aComp._CompAttr.strAxisPosition;

                        _data.attr_id = GetAttrID(aComp._OneCompRecs.First());

                        var currs = aComp._OneCompRecs.Where(x1 => _current.Contains(x1)).Sum(x2 => SigmaQuantTool.GetResult(x2.ciResultRecIndex, x2.ciAttrRecordRecIndex));
                        var befores = aComp._OneCompRecs.Where(x1 => _before.Contains(x1)).Sum(x2 => SigmaQuantTool.GetResult(x2.ciResultRecIndex, x2.ciAttrRecordRecIndex));
                        // Component quantities are formatted in the quota's unit, while the bill
                        // totals copied below are in the bill's unit after conversion.
                        FillThreeQuants(_data, currs, befores, _QuotaInfo.units);

                        _data.floor_name = xiangMuName + "层";//这里只显示的是真实楼层名加层，无自定义
                        _data.units = _QuotaInfo.units;

                        _data.quota_number = _QuotaInfo.number;
                        _data.quota_item_name = _QuotaInfo.name;
                        _data.quota_item_features = _QuotaInfo.feature;

                        _data.inventory_number = _QuotaInfo.Inventory.number;
                        _data.inventory_item_name = _QuotaInfo.Inventory.name;
                        _data.inventory_item_features = _QuotaInfo.Inventory.Feature;
                        _data.index = _QuotaInfo.Inventory.Index;
                        _data.chapter = _QuotaInfo.Inventory.chapter;
                        _data.inventory_unit = _QuotaInfo.Inventory.unit;
                        _data.InventoryPrecise = GetUnitPrecise(_QuotaInfo.Inventory.unit as string);
                        _data.highrow = GetHighLightRow(xiangMuName, aComp._CompAttr.strCompGUID);
                        // The bill totals are copied onto every quota row of the bill. Merging
                        // adds only the component quantities, so these totals stay as they are.
                        _data.Inventory_quantity_diff = _QuotaInfo.Inventory.quantitydiff;
                        _data.Inventory_before_change = _QuotaInfo.Inventory.quantitybefore;
                        _data.Inventory_after_change = _QuotaInfo.Inventory.quantityafter;

                        // Quota rows are flagged with 1.0, against 0.0 on bill summary rows.
                        _data.quotadata_show = GetQuotaShow(true);
                        // This reads the shared _quotaindex, which GetInventoryList sets for the
                        // current quota, so the method depends on being called from that loop.
                        _data.quotaindex = _quotaindex;
                        _data.precise = GetUnitPrecise(_QuotaInfo.units);

                        // Converts this row once every field is set; the bill totals were
                        // converted earlier by the InventoryInfo overload.
                        _NumberFmt.ToNaturalUnit(_data);

                        AddRowDataToList(RowList, _data);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Numeric flag for the quotadata_show column.
        /// </summary>
        private double GetQuotaShow(bool bshow)
        {
            if (bshow)
            {
                return 1.0;
            }
            return 0.0;
        }

        /// <summary>
        /// 获取差量项目颜色
        /// </summary>
        /// <param name="before_change"></param>
        /// <param name="dDiff"></param>
        /// <returns></returns>
        private string GetDiffColor(double before_change, double dDiff)
        {
            // The judge is given the base quantity first and then asked about the difference as
            // text. Only the exact answer "On" selects the difference colour; anything else gives
            // "Transparent".
            judge.BaseQuant = before_change;
            var judges = judge.IsHillightItem(dDiff.ToString());
            if (judges == "On")
            {
                return _QuantityDiffColor;
            }

            return "Transparent";
        }

        /// <summary>
        /// 获取属性名
        /// </summary>
        /// <param name="aAttr"></param>
        private void GetAttrInfo(AttrNameInfo aAttr, string Unit)
        {
            // This is the attribute-name row under a floor. Its unit is passed down from the
            // quota, and its totals cover every record of every component under this name.
            MELLALIN_2_3 _mellalin = new MELLALIN_2_3();
            _mellalin.XiangMuName = aAttr.AttrRec.strDispName;
            _mellalin.DanWei = Unit;
            // SelectMany pairs each component with each of its records and then keeps only the
            // record, so this equals summing all records of all components.
            double dCurr = aAttr._ComponantOnAxis.SelectMany(x2 => x2._OneCompRecs, (x2, x3) => new { x2, x3 }).Where(d => _current.Contains(d.x3)).Select(d => d.x3).Sum(x4 => SigmaQuantTool.GetResult(x4.ciResultRecIndex, x4.ciAttrRecordRecIndex));

            double dBefore = aAttr._ComponantOnAxis.SelectMany(x2 => x2._OneCompRecs, (x2, x3) => new { x2, x3 }).Where(d => _before.Contains(d.x3)).Select(d => d.x3).Sum(x4 => SigmaQuantTool.GetResult(x4.ciResultRecIndex, x4.ciAttrRecordRecIndex));
            double dDiff = dCurr - dBefore;
            _mellalin.LiangCha = dDiff.ToString();
            _mellalin.LiangBianQian = dBefore.ToString();
            _mellalin.LiangBianHou = dCurr.ToString();

            _result.Add(_mellalin);

            // Components are sorted by axis position in place after the attribute row is added,
            // and each then becomes a child row.
            aAttr._ComponantOnAxis.Sort((x, y) => x._CompAttr.strAxisPosition.CompareTo(y._CompAttr.strAxisPosition));

            foreach (SingleComponantOnAxis aComp in aAttr._ComponantOnAxis)
            {
                GetCompInfo(aComp, Unit);
            }
        }

        /// <summary>
        /// 获取构件信息
        /// </summary>
        /// <param name="aComp"></param>
        private void GetCompInfo(SingleComponantOnAxis aComp, string Unit)
        {
            // This is the leaf row: the axis position goes in the code column along with the
            // component's own before and after sums, and no rows follow beneath it.
            MELLALIN_2_3 _mellalin = new MELLALIN_2_3();
            _mellalin.XiangMuBianMa = aComp._CompAttr.strAxisPosition;
            _mellalin.DanWei = Unit;
            var currs = aComp._OneCompRecs.Where(x1 => _current.Contains(x1)).Sum(x2 => SigmaQuantTool.GetResult(x2.ciResultRecIndex, x2.ciAttrRecordRecIndex));
            var befores = aComp._OneCompRecs.Where(x1 => _before.Contains(x1)).Sum(x2 => SigmaQuantTool.GetResult(x2.ciResultRecIndex, x2.ciAttrRecordRecIndex));

            double dDiff = currs - befores;
            _mellalin.LiangCha = dDiff.ToString();
            _mellalin.LiangBianQian = befores.ToString();
            _mellalin.LiangBianHou = currs.ToString();

            _result.Add(_mellalin);
        }

    }
}
