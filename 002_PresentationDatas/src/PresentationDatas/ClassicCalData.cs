/*
 * Loads one project's calculation results through the CLR bridge and reshapes them for the
 * indicator report. LoadClassicCalDataBase drives the whole load, and its order matters. First
 * union-floor rows are split into per-floor rows. Next the current and shadow record sets and the
 * record-to-row map are built. Then the floor snapshot is taken, QD/DE classes are regrouped, MD5
 * codes are generated, units are converted and chapter defaults are filled. Every step changes
 * ResultData and ChangeInfo in place, and GetDiffStdFloors and RestoreFloors use FloorRestore to
 * put record floors back later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PresentationDatas
{


    /// <summary>
    /// 指标报表所需的相关数据（旧）
    /// </summary>
    public class ClassicCalData
    {

        /// <summary>
        /// Both are replaced on each load and set to null when the bridge call fails, so callers
        /// must check for null after a false return.
        /// </summary>
        public CLRBridgeImp.SLBDMResultDataN ResultData { get; set; }
        public CLRBridgeImp.SChangeSheetsTablesN ChangeInfo { get; set; }

        /// <summary>
        /// Each record goes into CurrentRecs when it is some VCal row's m_cIndexToMapping, and into
        /// PrevRecs when it is some row's m_cIndexToShadowMapping. RegroupQdDeClasses uses this
        /// membership to split each group.
        /// </summary>
        public HashSet<CLRBridgeImp.SLBDMOneRecN> CurrentRecs { set; get; }
        public HashSet<CLRBridgeImp.SLBDMOneRecN> PrevRecs { set; get; }
        /// <summary>
        /// Stays null until a load succeeds. Current and shadow records both map to their owning
        /// VCal row.
        /// </summary>
        public Dictionary<CLRBridgeImp.SLBDMOneRecN, CLRBridgeImp.SVCalRowN> RecVCalMapping { set; get; }

        /// <summary>
        /// 工程量清单或者定额
        /// </summary>
        public bool IsQdOrDe { get; set; }

        /// <summary>
        /// The sets start empty so they are never null before a load. RecVCalMapping, FloorRestore
        /// and DiffStdFloor stay null until LoadClassicCalDataBase runs.
        /// </summary>
        public ClassicCalData()
        {
            CurrentRecs = new HashSet<CLRBridgeImp.SLBDMOneRecN>();
            PrevRecs = new HashSet<CLRBridgeImp.SLBDMOneRecN>();
        }

        /// <summary>
        /// 装载数据库数据
        /// </summary>
        /// <param name="strDbPath">数据库路径</param>
        /// <returns></returns>
        public bool LoadClassicCalDataBase(string strDbPath)
        {
            // Fresh objects are created because GetSummaryData fills the objects passed to it.
            // IsQdOrDe must therefore be set before this call.
            ChangeInfo = new CLRBridgeImp.SChangeSheetsTablesN();
            ResultData = new CLRBridgeImp.SLBDMResultDataN();

            String cQuGUID = "{99c415fb-a7b6-4781-9651-189d69df5139}";
            String cDeGUID = "{47acdb60-0df6-46c7-aadd-0fca59802a7d}";
            var bridge = new CLRBridgeImp.BridgeInterfaces();
            if (!bridge.GetSummaryData(strDbPath, cQuGUID, cDeGUID, ChangeInfo, ResultData, IsQdOrDe))
            {
                ChangeInfo = null;
                ResultData = null;
                return false;
            }

            // The split must happen before the record sets and the map are built, so those hold
            // the new per-floor clones and not the removed union-floor rows.
            DealWithUnionFloors();

            // These queries are lazy and only run in the foreach loops below, after the split has
            // finished.
            IEnumerable<CLRBridgeImp.SLBDMOneRecN> allCurr = ChangeInfo.m_cVCalTable
                .Where(xx => ResultData.sOneRecAry.Contains(xx.m_cIndexToMapping))
                .Select(xx => xx.m_cIndexToMapping);
            IEnumerable<CLRBridgeImp.SLBDMOneRecN> allPrev = ChangeInfo.m_cVCalTable
                .Where(xx => ResultData.sOneRecAry.Contains(xx.m_cIndexToShadowMapping))
                .Select(xx => xx.m_cIndexToShadowMapping);

            ///获取当前工程和以前工程的数据表记录的集合：
            ///
            CurrentRecs = new HashSet<CLRBridgeImp.SLBDMOneRecN>();
            PrevRecs = new HashSet<CLRBridgeImp.SLBDMOneRecN>();
            foreach (CLRBridgeImp.SLBDMOneRecN each in allCurr)
            {
                CurrentRecs.Add(each);
            }
            foreach (CLRBridgeImp.SLBDMOneRecN each in allPrev)
            {
                PrevRecs.Add(each);
            }

            // Dictionary.Add throws if the same record object is the mapping of two rows, or is
            // both a current and a shadow mapping.
            RecVCalMapping = new Dictionary<CLRBridgeImp.SLBDMOneRecN, CLRBridgeImp.SVCalRowN>();
            foreach (CLRBridgeImp.SVCalRowN each in ChangeInfo.m_cVCalTable)
            {
                var oneRec = each.m_cIndexToMapping;
                if (oneRec != null)
                {
                    RecVCalMapping.Add(oneRec, each);
                }
                oneRec = each.m_cIndexToShadowMapping;
                if (oneRec != null)
                {
                    RecVCalMapping.Add(oneRec, each);
                }
            }

            // The floors are recorded only after the split, so a later RestoreFloors goes back to
            // the per-floor records and not the union ones.
            GetDiffStdFloors();

           
            // Regrouping reads CurrentRecs and PrevRecs, so it has to come after they are filled.
            RegroupQdDeClasses();

            GenerateMd5();

            // Unit conversion runs after MD5 generation, so the hashes are taken from the records
            // before m_dMasterResult is rescaled.
            DealWithUnit();

            CheckChapters();

            return true;
        }

        /// <summary>
        /// * 联合构件，联合楼层的节点需要拆分（界面parent也需要拆分）.. 对所有的节点判断，
        ///拷贝原来的计算式，楼层号修改为拆分后的楼层， 部位号目前保持原样，工程missing，
        ///也保持原样。
        ///执行结果中的联合楼层和对应的执行结果，一部分需要拆分，一部分不需要
        /// </summary>
        private void DealWithUnionFloors()
        {
            var strUtil = new SortTreeNodeObject();

            // Rows are chosen by the floor name of their SampleCal. Any name that
            // SortTreeNodeObject.IsCommonFloor rejects marks the row for splitting.
            List<CLRBridgeImp.SVCalRowN> floorOvpLst = ChangeInfo.m_cVCalTable
                .Where(xx => !strUtil.IsCommonFloor(xx.SampleCal().ciFloorRecIndex.strQualityFloor))
                .ToList();

            // The first pass removes each marked row together with its current and shadow records,
            // its result records and every floor record that has the combined floor name. The
            // second pass then rebuilds them.
            ChangeInfo.m_cVCalTable.RemoveAll(xx => floorOvpLst.Contains(xx));
            foreach (var oneChg in floorOvpLst)
            {
                ////轮询执行结果记录： 删除所有的记录；

                ResultData.sOneRecAry.RemoveAll(xx => oneChg.m_cIndexToMapping == xx || oneChg.m_cIndexToShadowMapping == xx);
                ////轮询floors:
                ResultData.sFloorRecAry.RemoveAll(xx => oneChg.SampleCal().ciFloorRecIndex.strQualityFloor == xx.strQualityFloor);

                ////轮询执行结果记录表：
                if (oneChg.m_cIndexToMapping != null)
                {
                    ResultData.sResultRecAry.RemoveAll(xx => xx == oneChg.m_cIndexToMapping.ciResultRecIndex);
                }
                if (oneChg.m_cIndexToShadowMapping != null)
                {
                    ResultData.sResultRecAry.RemoveAll(xx => xx == oneChg.m_cIndexToShadowMapping.ciResultRecIndex);
                }
            }

            foreach (var oneChg in floorOvpLst)
            {
                var currMapSample = oneChg.SampleCal();
                string strQuantStd = currMapSample.ciFloorRecIndex.strQualityFloor;
                // For example, if the combined name splits into two single names, one row becomes
                // two rows. Each has its own cloned records and cloned result records, and each
                // points to the floor record for one single name.
                var splitedLst = strUtil.SplitStdFloor(strQuantStd);

                foreach (string newSingleName in splitedLst)
                {
                    //根据newSingleName 找楼层记录
                    CLRBridgeImp.SLBDMFloorRecN currFloor = null;
                    // The combined-name floor records were removed above. This lookup can
                    // therefore only find a floor record that survived with the single name, or
                    // one that an earlier row with the same combined name created. Either way the
                    // new rows share it.
                    var exFlrs = ResultData.sFloorRecAry.Where(xx => xx.strEngFloor == strQuantStd && xx.strQualityFloor == newSingleName);
                    if (exFlrs.Any())
                    {
                        currFloor = exFlrs.First();
                    }
                    else
                    {
                        currFloor = currMapSample.ciFloorRecIndex.CloneMyself();
                        currFloor.strQualityFloor = newSingleName;
                        ResultData.sFloorRecAry.Add(currFloor);
                    }

                    //生成新的计算式记录:
                    var newChg = oneChg.CloneMyself();

                    // The current and shadow records are cloned separately, and each gets its own
                    // cloned result record. That keeps the split rows' results independent, and
                    // each result is also added to sResultRecAry.
                    if (oneChg.m_cIndexToMapping != null)
                    {
                        //clone oldCal -> newCal
                        var newCalCurr = oneChg.m_cIndexToMapping.CloneMyself();
                        newCalCurr.ciFloorRecIndex = currFloor;

                        //clone result --->newResult
                        newCalCurr.ciResultRecIndex = newCalCurr.ciResultRecIndex.CloneMySelf();

                        ResultData.sOneRecAry.Add(newCalCurr);

                        ResultData.sResultRecAry.Add(newCalCurr.ciResultRecIndex);
                        newChg.m_cIndexToMapping = newCalCurr;
                    }

                    if (oneChg.m_cIndexToShadowMapping != null)
                    {
                        var newCalCurr = oneChg.m_cIndexToShadowMapping.CloneMyself();
                        newCalCurr.ciFloorRecIndex = currFloor;

                        //clone result --->newResult
                        newCalCurr.ciResultRecIndex = newCalCurr.ciResultRecIndex.CloneMySelf();

                        ResultData.sOneRecAry.Add(newCalCurr);

                        ResultData.sResultRecAry.Add(newCalCurr.ciResultRecIndex);
                        newChg.m_cIndexToShadowMapping = newCalCurr;
                    }

                    // The new rows are appended to m_cVCalTable while floorOvpLst is iterated. The
                    // list being iterated is a separate ToList copy, so this does not disturb the
                    // loop.
                    ChangeInfo.m_cVCalTable.Add(newChg);
                }
            }
        }

        /// <summary>
        /// 因为考虑到有的导出是排过序的，所以要进行还原一次，否则导出的时候就不对了。
        /// </summary>
        private void GetDiffStdFloors()
        {
            ///第一次同步records数据的楼层--->导入时的楼层--->为了复原工具栏中修改楼层所用 ---<
            ///
            FloorRestore = new Dictionary<CLRBridgeImp.SLBDMOneRecN, CLRBridgeImp.SLBDMFloorRecN>();
            // Each record's current floor record is kept by reference. Add throws if sOneRecAry
            // holds the same record object twice.
            foreach (var each in ResultData.sOneRecAry)
            {
                FloorRestore.Add(each, each.ciFloorRecIndex);
            }

            DiffStdFloor = new AnalyseDiffFloors();
            // Analyse receives this whole object, so ResultData, ChangeInfo and FloorRestore must
            // already be filled at this point.
            DiffStdFloor.Analyse(this);
        }

        /// <summary>
        /// 记录树形对象中所有计算式当前的楼层，用于还原
        /// </summary>
        /// <param name="rootTree"></param>
        public void GetDiffStdFloors(MellalinRootTree rootTree)
        {
            // This replaces the snapshot taken during load with the records the tree holds now.
            var allRecs = rootTree.GetAllCalFromSelf();
            FloorRestore = new Dictionary<CLRBridgeImp.SLBDMOneRecN, CLRBridgeImp.SLBDMFloorRecN>();
            foreach (var each in allRecs)
            {
                FloorRestore.Add(each, each.ciFloorRecIndex);
            }
        }

        /// <summary>
        /// 当部位、楼层的按钮点击的时候须记录当前还原的楼层；
        /// </summary>
        public void RestoreFloors()
        {
            // This does nothing before any snapshot exists. Otherwise it reassigns every
            // snapshotted record's floor, even records whose floor never changed.
            if (this.FloorRestore == null || !this.FloorRestore.Any())
                return;
            foreach (var each in this.FloorRestore)
            {
                each.Key.ciFloorRecIndex = each.Value;
            }
        }
        private void CheckChapters()
        {
            ///部位为空、order为空赋默认值
            foreach (CLRBridgeImp.SQdDeChapterN each in ChangeInfo.m_cQdDeChapterTbl)
            {
                if (String.IsNullOrEmpty(each.m_wcsName))
                {
                    // Chapters with no name or no order get fixed defaults, so later sorting and
                    // display never see empty values.
                    each.m_wcsName = "其他章";
                }
                if (String.IsNullOrEmpty(each.m_wcsOrder))
                {
                    each.m_wcsOrder = "99999";
                }
            }
        }
        /// <summary>
        /// 单位换算  根据每个不同的单位转换系数进行转换
        /// </summary>
        private void DealWithUnit()
        {
            // Init is called before any Convert. Each record's m_dMasterResult is overwritten with
            // the value converted by its attribute record's unit, so calling this again would
            // convert the values a second time.
            var convert = new TableQuantUnitConvert();
            convert.Init();
            foreach (CLRBridgeImp.SLBDMOneRecN each in ResultData.sOneRecAry)
            {
                String units = each.ciAttrRecordRecIndex.strUnit;
                var result = convert.Convert(units, each.ciResultRecIndex.m_dMasterResult);
                each.ciResultRecIndex.m_dMasterResult = result;
            }
        }
        #region MD5

        /// <summary>
        /// 生成MD5码
        /// </summary>
        private void GenerateMd5()
        {
            //宣讲的时候发现，不管是定额还是工程量清单的识别结果对应的MD5码是不一样的。
            var instanceMd5 = new GenerateMd5Codes();
            instanceMd5.Generate(IsQdOrDe, ResultData);
        }
        #endregion

        ///分离/合并表现层 （QD<-->DE）
        ///在界面呈现时，如果是这样定额(Qd1) +B［f1］与这样定额(Qd1) +A［f1］时，定额(Qd1)  要分离出来；


        public AnalyseDiffFloors DiffStdFloor { get; set; }
        public Dictionary<CLRBridgeImp.SLBDMOneRecN, CLRBridgeImp.SLBDMFloorRecN> FloorRestore { get; set; }
        public bool NeedRematchFloors { get; set; }
        public List<List<int>> preAnaFlrs { get; set; }

        /// <summary>
        /// * 求：从数据库计算得来的结果，所有定额并且后台呈现在界面之前，进行重新分裂定额/工程量清单类型
        /// </summary>
        private void RegroupQdDeClasses()
        {
            // Classes are rebuilt from scratch, so whatever the bridge returned in
            // cQdDeClassRecVec is discarded.
            ResultData.cQdDeClassRecVec.Clear();
            // Records that share floor name, component GUID, kua index, nQdDePrivate, display name
            // and QD list index form one group. Each group yields at most two classes.
            var allClsGr = ResultData.sOneRecAry.GroupBy(x1 => new { x1.ciFloorRecIndex.strQualityFloor, x1.ciComponentRecIndex.strCompGUID, x1.ciAttrRecIndex.sAttrIdentity.strKuaIndex, x1.ciAttrRecIndex.sAttrIdentity.nQdDePrivate, x1.ciAttrRecIndex.strDispName, x1.ciResultRecIndex.nQdListIndex })
               .Select(x1s => x1s);
            foreach (var onecls in allClsGr)
            {
                ///如果存在旧特征
                var prevAll = onecls.Where(xx => PrevRecs.Contains(xx)).ToList();
                // A record that is in neither set is left out of both lists and ends up in no
                // class.
                var currAll = onecls.Where(xx => CurrentRecs.Contains(xx)).ToList();

                // A group that is only current or only previous becomes one class. If it has no QD
                // record, CreateSingleClass returns null and nothing is added.
                if (!prevAll.Any())
                {
                    ///仅当前
                    var newForms = CreateSingleClass(currAll);
                    if (newForms != null)
                    {
                        ResultData.cQdDeClassRecVec.Add(newForms);
                    }
                    continue;
                }
                if (!currAll.Any())
                {
                    ///仅旧的
                    var newForms = CreateSingleClass(prevAll);
                    if (newForms != null)
                    {
                        ResultData.cQdDeClassRecVec.Add(newForms);
                    }
                    continue;
                }
                ///如果当前的和旧的都有:
                var currQd = currAll.Find(xx => xx.ciResultRecIndex.bQDRec);
                var prevQd = prevAll.Find(xx => xx.ciResultRecIndex.bQDRec);
                // When both sides exist but either side has no QD record, the group adds no class
                // at all.
                if (currQd != null && prevQd != null)
                {
                    // The QDs count as linked only when a single VCal row has the current QD as
                    // its mapping and the previous QD as its shadow.
                    var changls = ChangeInfo.m_cVCalTable.Find(xx => xx.m_cIndexToMapping == currQd
                                                && xx.m_cIndexToShadowMapping == prevQd);
                    // For example, with current {Q1, D1}, previous {Q0, D0} and Q1 and Q0 linked,
                    // one class is made with head Q1 and DE list [D1, D0], and Q0 is left out.
                    // Without the link, the previous and current sides each become their own
                    // class.
                    if (changls != null)
                    {
                        ///tag表花括号对象相同
                        ///---正常操作
                        prevAll.Remove(prevQd);
                        currAll.Remove(currQd);
                        var splitClass = new CLRBridgeImp.SLBDMQdDeClassRecN();
                        splitClass.cnQdOneRecIndex = currQd;
                        splitClass.ccDeOneRecIndexVec = currAll.Concat(prevAll).ToList();
                        ResultData.cQdDeClassRecVec.Add(splitClass);
                    }
                    else
                    {
                        ///tag表分花括号
                        ///---需要把每个都行测试
                        var prevForm = CreateSingleClass(prevAll);
                        var currForm = CreateSingleClass(currAll);

                        if (prevForm != null)
                        {
                            ResultData.cQdDeClassRecVec.Add(prevForm);
                        }
                        if (currForm != null)
                        {
                            ResultData.cQdDeClassRecVec.Add(currForm);
                        }

                        ////如果前后的工程量Qd都分开存在的话，前工程Qd和前工程De的属性记录，为同一个结果记录，但是再种操作机制下导出时会造成报错；
                        /// 只用在这里处理是不够的，在新增属性，删除属性也需要进行处理，并且uuid动态的，都需要进行考虑进去。
                        /// 处理：当把属性传输到导出时，发现现前qd和de 属性一样，这需要进行拷贝。
                        if (prevForm != null && currForm != null && prevForm.cnQdOneRecIndex.ciAttrRecordRecIndex == currForm.cnQdOneRecIndex.ciAttrRecordRecIndex)
                        {
                            // When both heads share one attribute record object, the current head
                            // gets a clone from CloneAttrRecrec. Item1 is the cloned record, and
                            // Item2 becomes nQdOneRecIndex.
                            var attrClone = ResultData.CloneAttrRecrec(prevForm.cnQdOneRecIndex.ciAttrRecordRecIndex);
                            currForm.cnQdOneRecIndex.ciAttrRecordRecIndex = attrClone.Item1;
                            currForm.nQdOneRecIndex = attrClone.Item2;
                        }
                    }
                }
            }
        }

        private CLRBridgeImp.SLBDMQdDeClassRecN CreateSingleClass(List<CLRBridgeImp.SLBDMOneRecN> recs)
        {
            CLRBridgeImp.SLBDMQdDeClassRecN newform = null;
            // This is a lazy query over recs. The head is therefore chosen before RemoveAll below,
            // which would otherwise leave the query empty.
            var qdRecs = recs.Where(xx => xx.ciResultRecIndex.bQDRec);
            if (qdRecs.Any())
            {
                newform = new CLRBridgeImp.SLBDMQdDeClassRecN();
                var nonZeroResults = qdRecs.Where(xx => Math.Abs(xx.ciResultRecIndex.m_dMasterResult) > 0);
                if (nonZeroResults.Any())
                {
                    // The first QD with a nonzero master result wins. For example, with QD results
                    // 0 then 5, the second becomes the head. If all are zero, the first QD is
                    // used.
                    newform.cnQdOneRecIndex = nonZeroResults.First();
                }
                else
                {
                    newform.cnQdOneRecIndex = qdRecs.First();
                }

                // This changes the caller's list. QD records other than the head are dropped, and
                // the same list object becomes the DE vector.
                recs.RemoveAll(xx => xx.ciResultRecIndex.bQDRec);
                newform.ccDeOneRecIndexVec = recs;
            }
            return newform;
        }
    }


}
