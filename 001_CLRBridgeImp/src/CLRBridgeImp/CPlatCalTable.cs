/*
 * Defines the change-sheet tables. Each row of m_cVCalTable points by position into sOneRecAry,
 * once for a main mapping and once for a shadow mapping, with -1 meaning none.
 * SChangeSheetsTablesN.MapKeyToObjects resolves those positions into references. SampleCal then
 * reads a row's result, preferring the main mapping.
 */
using System;
using System.Collections.Generic;

namespace CLRBridgeImp
{
    public class SQdDeChapterN
    {
        public int m_iPriKey; //主键
        public bool m_bQdOrDe;
        public string m_wcsName;
        public string m_wcsOrder;

    }

    public class SVCalRowN
    {
        public Int64 m_iPriKey;//主键
        public Int64 m_iIndexToMapping;
        public SLBDMOneRecN m_cIndexToMapping;//真正计算核心结果表
        public Int64 m_iIndexToShadowMapping;
        public SLBDMOneRecN m_cIndexToShadowMapping;//计算结果影子表，本次计算所产生的计算结果，计算完成后观察，若无意义，删除
        public Int64 m_iIndexToShadowResult;//与指标提出结果表结合使用，产生本次计算中指标提出结果的增量，不区分清单定额！
        public Int64 m_iVariedType;
        public Int64 m_iPrevIndexPK;//仅计算结果界面使用
        public SQdDeChapterN m_cQdDeChapterInfo;//从Vc继承过来
        public int m_iQdDeChapterInfo;

        /// <summary>
        /// Clears both references first, so a -1 leaves null even when the row was mapped before.
        /// Any other value must be a valid position in refData.
        /// </summary>
        public void MapKeyToObjects(List<SLBDMOneRecN> refData)
        {
            m_cIndexToMapping = null;
            m_cIndexToShadowMapping = null;
            Int64 rpkey = m_iIndexToMapping;
            if (rpkey != -1)
            {
                this.m_cIndexToMapping = refData[Convert.ToInt32(rpkey)];
            }
            rpkey = m_iIndexToShadowMapping;
            if (rpkey != -1)
            {
                this.m_cIndexToShadowMapping = refData[Convert.ToInt32(rpkey)];
            }
        }
        /// <summary>
        /// Returns the main mapping when set, or else the shadow mapping. It returns null when both
        /// positions were -1.
        /// </summary>
        public SLBDMOneRecN SampleCal()
        {
            SLBDMOneRecN xc = m_cIndexToMapping;
            if (null != xc)
            {
                return xc;
            }
            xc = m_cIndexToShadowMapping;
            return xc;
        }

        /// <summary>
        /// Copies every field; the mapped rows and chapter info are shared with the source, not
        /// duplicated.
        /// </summary>
        public SVCalRowN CloneMyself()
        {
            SVCalRowN newR = new SVCalRowN();
            newR.m_iPriKey = this.m_iPriKey;
            newR.m_iIndexToMapping = this.m_iIndexToMapping;
            newR.m_cIndexToMapping = this.m_cIndexToMapping;
            newR.m_iIndexToShadowMapping = this.m_iIndexToShadowMapping;
            newR.m_cIndexToShadowMapping = this.m_cIndexToShadowMapping;
            newR.m_iIndexToShadowResult = this.m_iIndexToShadowResult;
            newR.m_iVariedType = this.m_iVariedType;
            newR.m_iPrevIndexPK = this.m_iPrevIndexPK;
            newR.m_cQdDeChapterInfo = this.m_cQdDeChapterInfo;
            newR.m_iQdDeChapterInfo = this.m_iQdDeChapterInfo;
            return newR;
        }

    }

    public class SVCompRowN
    {
        public Int64 m_iPriKey;//主键
        public Int64 m_iIndexToComp;//构件表中序号
        public Int64 m_iIndexToFloor;//楼层表中序号
        public Int64 m_iVariedType;

    }

    public class SChangeSheetsTablesN
    {
        public List<SVCalRowN> m_cVCalTable;
        public List<SVCompRowN> m_cVCompTable;
        public List<SLBDMResultRecN> m_cShadowTable;
        public List<SQdDeChapterN> m_cQdDeChapterTbl;

        /// <summary>
        /// Only the calculation table is resolved here; m_cVCalTable must be non-null, and the
        /// other tables keep their plain positions.
        /// </summary>
        public void MapKeyToObjects(SLBDMResultDataN refData)
        {
            foreach (SVCalRowN item in m_cVCalTable)
            {
                item.MapKeyToObjects(refData.sOneRecAry);
            }
        }
    }
}
