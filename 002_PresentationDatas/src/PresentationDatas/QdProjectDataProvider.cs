/*
 * Turns the flat calculation result records held in _CalData into a nested report tree.
 * GetPresentationTree groups the class records by Md5 into QdInfo nodes, and GetDeList,
 * GetFloorList, GetAttrNameList and GetComponant nest their item records under each one by Md5,
 * floor ID, attribute display name and component GUID, in that order. GetReportTreeModel then
 * looks up each QdInfo's calculation row through one sample record and gathers the QdInfos under
 * chapter nodes by chapter name. Each level takes its representative record from the first record
 * of its group.
 */
namespace PresentationDatas
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using CLRBridgeImp;
    /// <summary>
    /// 切图算量标段的树状数据模型
    /// </summary>
    public class QdProjectDataProvider : TreeDataProvider
    {
        /// <summary>
        /// QdInfos with no sample record, or whose sample matches no calculation row, are left out
        /// of the returned tree.
        /// </summary>
        public override MellalinRootTree GetReportTreeModel()
        {
            List<QdInfo> QdNodes = GetPresentationTree()._QdInfos;
            List<KeyValuePair<SQdDeChapterN, QdInfo>> template = new List<KeyValuePair<SQdDeChapterN, QdInfo>>();

            foreach (QdInfo oneQd in QdNodes)   //每个清单
            {
                // The sample comes from QdCalItems first, which GetPresentationTree fills with
                // both primary and shadow records, so either one can match a row below.
                IEnumerable<SLBDMOneRecN> cal =
                  from d in oneQd.QdCalItems
                  select d;
                SLBDMOneRecN sampleRec = null;
                if (cal.Any())
                {
                    sampleRec = cal.First();
                }
                else
                {
                    // Fallback: walks DeInfos, floors, attribute nodes and components in order and
                    // takes the first component record found.
                    var deTreeCal =
                                   from d in
                                   oneQd.DeInfos.SelectMany(tt => tt.FloorNodes).SelectMany(de => de.AttrNames, (de, i) => new { de, i }).SelectMany(x => x.i._ComponantOnAxis).SelectMany(d => d._OneCompRecs, (d, dd) => dd)
                                   select d;
                    if (deTreeCal.Any())
                    {
                        sampleRec = deTreeCal.First();
                    }
                }
                if (null != sampleRec)
                {
                    // A row matches when the sample is either its mapped or its shadow record;
                    // Find returns the first such row.
                    SVCalRowN matchingCalRow = _CalData.ChangeInfo.m_cVCalTable.Find(xx => xx.m_cIndexToMapping == sampleRec || xx.m_cIndexToShadowMapping == sampleRec);
                    if (null != matchingCalRow)
                    {
                        SQdDeChapterN deChapter = matchingCalRow.m_cQdDeChapterInfo;
                        template.Add(new KeyValuePair<SQdDeChapterN, QdInfo>(deChapter, oneQd));
                    }
                }
            }//foreach qdnode

            //生成实际的分部子树结                    
            MellalinRootTree tree = new MellalinRootTree();
            tree._ClassicDataRef = _CalData;
            // Grouping is by chapter name, not by chapter object: two QdInfos whose distinct
            // chapter objects share a name land in one chapter node, which keeps the first pair's
            // chapter as _QdDeChapter. Groups come out in the order their names first appear in
            // template.
            var GroupByDeChapter =
                   from node in template
                   group node by node.Key.m_wcsName into oneGroup
                   select oneGroup;

            foreach (var oneGroup in GroupByDeChapter)
            {
                if (oneGroup.Any())
                {
                    QdDeChapterInfo deChapterInfo = new QdDeChapterInfo();
                    deChapterInfo._QdDeChapter = oneGroup.First().Key;
                    foreach (var tt in oneGroup)
                    {
                        deChapterInfo._QdInfos.Add(tt.Value);
                    }
                    tree._QdDeChapters.Add(deChapterInfo);
                }
            }
            return tree;
        }

        /// <summary>
        /// 直接读取 CCalculateResultData类型的数据
        /// </summary>
        private QdDeChapterInfo GetPresentationTree()
        {
            //得到(SLBDMQdDeClassRecN)“按Md5分组”后的结果
            var ReDeVecGroupByMd5 =
              from QdDeClass in _CalData.ResultData.cQdDeClassRecVec
              group QdDeClass by QdDeClass.cnQdOneRecIndex.strMd5
                  into QdDeClassGroup
                  select QdDeClassGroup;

            // Serves only as a holder for the QdInfo list; each Md5 group becomes one QdInfo, so
            // class records whose cnQdOneRecIndex share strMd5 merge into one node.
            QdDeChapterInfo _qdRootNode = new QdDeChapterInfo();

            foreach (var QdDeClassGroup in ReDeVecGroupByMd5)
            {
                QdInfo _qdNode = new QdInfo();   //清单节点
                if (QdDeClassGroup.Count() > 0)
                {
                    // Builds the DeInfo subtree from the group's item records before the group's
                    // own records are collected.
                    GetDeList(_qdNode, QdDeClassGroup);

                    if (null == _qdNode.AttrRecRecQd)
                    {
                        // All records in the group share the same Md5, so the first one's
                        // attribute record stands for the whole node.
                        _qdNode.AttrRecRecQd =
                            QdDeClassGroup.First().cnQdOneRecIndex.ciAttrRecordRecIndex;
                    }
                    //把该清单下的所有 QdOneRecIndex 存进去
                    foreach (SLBDMQdDeClassRecN dd in QdDeClassGroup)
                    {
                        SLBDMOneRecN qdOneRec = dd.cnQdOneRecIndex;
                        if (null != qdOneRec)
                        {
                            _qdNode.QdCalItems.Add(qdOneRec);
                            // Also adds the partner of each record in its calculation row: the
                            // shadow for a primary record and the primary for a shadow. The object
                            // casts force reference comparison, ignoring any overloaded ==.
                            if (_CalData.RecVCalMapping.ContainsKey(qdOneRec))
                            {
                                SVCalRowN calRow = _CalData.RecVCalMapping[qdOneRec];
                                if ((object)qdOneRec == (object)calRow.m_cIndexToMapping && null != calRow.m_cIndexToShadowMapping)
                                {
                                    _qdNode.QdCalItems.Add(calRow.m_cIndexToShadowMapping);
                                }
                                else if ((object)qdOneRec == (object)calRow.m_cIndexToShadowMapping && null != calRow.m_cIndexToMapping)
                                {
                                    _qdNode.QdCalItems.Add(calRow.m_cIndexToMapping);
                                }
                            }
                        }
                    }
                    // Removes repeats using the record type's default equality. Example: a group
                    // holding primary A and its shadow A2 adds A, A2, then A2, A, which Distinct
                    // reduces to A, A2.
                    _qdNode.QdCalItems = _qdNode.QdCalItems.Distinct().ToList();

                    _qdRootNode._QdInfos.Add(_qdNode);      //把清单加入         
                }//if has item
            }

            return _qdRootNode;

        }

        /// <summary>
        /// 在清单节点下添加所有做法的信息
        /// </summary>
        private void GetDeList(QdInfo _qdNode, IGrouping<string, SLBDMQdDeClassRecN> _deGroupByQd)
        {
            // Flattens the item records of every class record in the group, so an item shared by
            // several class records can appear more than once.
            IEnumerable<SLBDMOneRecN> _perSlectDeItems = _deGroupByQd.SelectMany(xx => xx.ccDeOneRecIndexVec, (xx, xxx) => xxx);           
            _perSlectDeItems.ToList();
            
            // Items with the same strMd5 form one DeInfo, whose attribute record comes from the
            // group's first item.
            IEnumerable<IGrouping<string,SLBDMOneRecN>> _deGroupBySelf =
                                     from oneDe in _perSlectDeItems
                                     group oneDe by oneDe.strMd5 into g
                                     select g;           
            DeInfo _deNode;                      

            foreach (var _selfDe in _deGroupBySelf )
            {
                if (_selfDe.Count() > 0)
                {
                    _deNode = new DeInfo();

                    _deNode.AttrRecRecDe = _selfDe.First().ciAttrRecordRecIndex;

                    //找本地属性集下面的所有楼层 
                    GetFloorList(_deNode, _selfDe);

                    _qdNode.DeInfos.Add(_deNode); //把做法加入     
                }//if has item
            }
        }

        /// <summary>
        /// 填充楼层列表 （带构件的具体模型）
        /// </summary>
        private void GetFloorList(DeInfo _deNode, IGrouping<string, SLBDMOneRecN> _deGroupBySelf)
        {
            // Floors are told apart by ciFloorRecIndex.lID, so records pointing to different floor
            // objects with the same ID share one FloorInfo.
            var FloorGroup = from oneDeByQd in _deGroupBySelf
                             group oneDeByQd by oneDeByQd.ciFloorRecIndex.lID into Fg
                             select Fg;

            foreach (var floorGroup in FloorGroup)
            {
                if (floorGroup.Any())
                {
                    FloorInfo _floorNode = new FloorInfo();
                    _floorNode.FloorAttr = floorGroup.First().ciFloorRecIndex;

                    GetAttrNameList(_floorNode, floorGroup);

                    _deNode.FloorNodes.Add(_floorNode); //把楼层列表加到做法上
                }
            }
        }

        /// <summary>
        ///填充属性节点列表
        /// </summary>
        private void GetAttrNameList(FloorInfo _floorNode, IGrouping<UInt64, SLBDMOneRecN> _deByFloor)
        {
            // Grouping by display name merges attribute records that show the same name; the first
            // record's ciAttrRecIndex represents them all.
            var AttrGroup = from deByfloor in _deByFloor
                            group deByfloor by deByfloor.ciAttrRecIndex.strDispName into attrG
                            select attrG;

            foreach (var attrGroup in AttrGroup)
            {
                if (attrGroup.Any())
                {
                    AttrNameInfo _attrNode = new AttrNameInfo();
                    _attrNode.AttrRec = attrGroup.First().ciAttrRecIndex;
                    GetComponant(_attrNode, attrGroup);

                    _floorNode.AttrNames.Add(_attrNode); //把属性加入  
                }
            }
        }

        /// <summary>
        /// 填充构件节点
        /// </summary>
        private void GetComponant(AttrNameInfo attrNode, IGrouping<string, SLBDMOneRecN> deByAttr)
        {
            // Each component GUID becomes one SingleComponantOnAxis holding all of its records;
            // GetReportTreeModel's fallback reads these lists.
            var CompGroup = from deByAttr1 in deByAttr
                            group deByAttr1 by deByAttr1.ciComponentRecIndex.strCompGUID into compG
                            select compG;

            foreach (var compGroup in CompGroup)
            {
                if (compGroup.Any())
                {
                    SingleComponantOnAxis oneComp = new SingleComponantOnAxis();
                    oneComp._CompAttr = compGroup.First().ciComponentRecIndex;
                    oneComp._OneCompRecs = compGroup.ToList();
                    attrNode._ComponantOnAxis.Add(oneComp);
                }
            }
        }

    }
}
