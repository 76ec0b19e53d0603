/*
 * Defines two plain data holders used by the tables. TableVars keeps fixed column ids, tags and
 * chapter names, which stay null until Init fills them. ResultWithChapter wraps one SLBDMOneRecN
 * record with its chapter, Qd/De flag, parent row and row marker. Its CloneMyself rebuilds the
 * record field by field but shares the other references.
 */
using System;
using System.Collections.Generic;
using CLRBridgeImp;

namespace PresentationDatas
{
    //表格使用的一些变量
    public class TableVars
    {
        //给"类别"这一列使用
        public string _IdAdd { set; get; }
        public string _IdDelete { set; get; }
        public string _IdModify { set; get; }

        public string _LongQdTag { set; get; }
        public string _ProjectFeature { set; get; }

        public string _QdChapter { set; get; }
        public string _DeChapter { set; get; }
        public string _OtherChapter { set; get; }

        //用来判断是新增 还是删除
        public string _RowGuid { set; get; }

        public string _DefaultCharator { set; get; }
        public string _OtherLocation { set; get; }
        public long _TableCompType { set; get; }

        public string _QdOrDeSortNumber { set; get; }

        /// <summary>
        /// Must run before any property is read; each property is auto-implemented, so it holds
        /// null or zero until this assigns it.
        /// </summary>
        public void Init(Boolean bQdOrDe)
        {
            _IdAdd = "AddId";
            _IdDelete = "DeleteId";
            _IdModify = "ModifyId";

            // The flag only chooses between two fixed _LongQdTag strings; every other value is the
            // same for both.
            if (bQdOrDe)
            {
                _LongQdTag = "清单大括号左99c415fb-a7b6-4781-9651-189d69df5139大括号右定额大括号左47acdb60-0df6-46c7-aadd-0fca59802a7d大括号右";
            }
            else
            {
                _LongQdTag = "清单0定额大括号左47acdb60-0df6-46c7-aadd-0fca59802a7d大括号右";
            }

            _ProjectFeature = "项目特征";

            _QdChapter = "QDChapter";
            _DeChapter = "DEChapter";
            _OtherChapter = "其他章";

            _RowGuid = "RowGuid";

            _DefaultCharator = "默认";
            _OtherLocation = "其它位置";
            _TableCompType = 12876;

            _QdOrDeSortNumber = "OrderNum";
        }
    }


    //跟章节有关的包装类
    public class ResultWithChapter
    {
        //章节名 项目特征、外荷载、材料表等
        public string _strChapter { set; get; }

        //章节的顺号
        public string _chapterOrderNum { set; get; }

        //是清单还是定额 true清单 false定额
        public Boolean _QdOrDe { set; get; }

        //本行属于谁的定额？
        public ResultWithChapter _ParentQd { set; get; }

        //SLBDMOneRecN结构
        public SLBDMOneRecN _oneRec { set; get; }

        //清单的度量中特有的:xml编码
        public System.Xml.Linq.XElement _cspElement { set; get; }

        //做一些标记(主要是区分是删除新增行
        public String _rowGuid { set; get; }

        /// <summary>
        /// Every sub-record of _oneRec is allocated here, so CloneOneRec can write into a fresh
        /// instance's sub-records without null checks. The default chapter matches the
        /// _OtherLocation text set by TableVars.Init.
        /// </summary>
        public ResultWithChapter()
        {
            _strChapter = "其它位置";
            _QdOrDe = false;
            _oneRec = new SLBDMOneRecN();
            _oneRec.ciFloorRecIndex = new SLBDMFloorRecN();
            _oneRec.ciComponentRecIndex = new SLBDMComponentRecN();
            _oneRec.ciAttrRecIndex = new SLBDMAttrRecN();
            _oneRec.ciAttrRecordRecIndex = new SLBDMAttrRecordRecN();
            _oneRec.ciResultRecIndex = new SLBDMResultRecN();
        }

        /// <summary>
        /// _ParentQd and _cspElement are assigned by reference, so the clone shares its parent row
        /// and XML element with the source; only _oneRec gets new objects, filled by CloneOneRec.
        /// </summary>
        public object CloneMyself()
        {
            ResultWithChapter nwObj = new ResultWithChapter();

            nwObj._strChapter = this._strChapter;
            nwObj._QdOrDe = this._QdOrDe;
            nwObj._ParentQd = this._ParentQd;

            CloneOneRec(this._oneRec, nwObj._oneRec);

            nwObj._cspElement = this._cspElement;
            nwObj._rowGuid = this._rowGuid;
            nwObj._chapterOrderNum = this._chapterOrderNum;
            return nwObj;
        }

        /// <summary>
        /// Copies a fixed subset of fields from cpy into newRec, which must already have all its
        /// sub-records allocated, as the constructor does; fields not named here keep newRec's
        /// defaults.
        /// </summary>
        void CloneOneRec(SLBDMOneRecN cpy,SLBDMOneRecN newRec)
        {
            //Floor
            newRec.ciFloorRecIndex.strEngFloor = cpy.ciFloorRecIndex.strEngFloor;
            newRec.ciFloorRecIndex.strQualityFloor = cpy.ciFloorRecIndex.strQualityFloor;

            //ComponentIndex
            newRec.ciComponentRecIndex.strEngFloor = cpy.ciComponentRecIndex.strEngFloor;

            //AttrRecIndex
            newRec.ciAttrRecIndex.strDispName = cpy.ciAttrRecIndex.strDispName;
               
            //AttrRecordRecIndex
            newRec.ciAttrRecordRecIndex.strName = cpy.ciAttrRecordRecIndex.strName;

            //ComponentIndex
            newRec.ciComponentRecIndex.strAxisPosition = cpy.ciComponentRecIndex.strAxisPosition;
            newRec.ciComponentRecIndex.nCompType = cpy.ciComponentRecIndex.nCompType;

            //AttrRecordRecIndex
            newRec.ciAttrRecordRecIndex.strIndex = cpy.ciAttrRecordRecIndex.strIndex;
            newRec.ciAttrRecordRecIndex.strUnit = cpy.ciAttrRecordRecIndex.strUnit;

            //AttrRecIndex
            newRec.ciAttrRecIndex.nSubCompType = cpy.ciAttrRecIndex.nSubCompType;

            //ResultRecIndex没必要全复制
            SLBDMResultRecN res = newRec.ciResultRecIndex;
            SLBDMResultRecN oldRes = cpy.ciResultRecIndex;

            // Of the result record, only the QD flag, the item feature and m_dMasterResult are
            // carried over.
            res.bQDRec = oldRes.bQDRec;

            // When the source has no item feature, the target keeps whatever its fresh result
            // record holds.
            if (oldRes.sQdItemFeature != null)
            {
                res.sQdItemFeature = new SLBDMQdItemFeatureN();
                res.sQdItemFeature.bIsTextItemFeature = oldRes.sQdItemFeature.bIsTextItemFeature;

                res.sQdItemFeature.strTextItemFeature = oldRes.sQdItemFeature.strTextItemFeature;

                if (oldRes.sQdItemFeature.cTableItemFeatureVec != null)
                {
                    // The feature list is a new List, so adding or removing rows on the clone
                    // leaves the source list unchanged, though both hold the same elements.
                    res.sQdItemFeature.cTableItemFeatureVec = new List<STableQdItemCharacterN>();
                    res.sQdItemFeature.cTableItemFeatureVec.AddRange(oldRes.sQdItemFeature.cTableItemFeatureVec);
                }
            }
            res.m_dMasterResult = oldRes.m_dMasterResult;
        }
    }
}
