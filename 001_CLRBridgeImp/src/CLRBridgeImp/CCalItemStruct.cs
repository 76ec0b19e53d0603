/*
 * Defines the managed tables a summary is copied into and the rows that link them.
 * SLBDMResultDataN holds one list per record kind: engineering, floor, component, attribute,
 * attribute record and result. Each SLBDMOneRecN row names one entry of each list by Int64
 * position. After the lists are filled, MapKeyToObjects on each row turns those positions into
 * direct references in its ci* fields. SLBDMQdDeClassRecN then does the same for its group of one
 * Qd row and its De rows, which point into sOneRecAry. Every position must be in range of a list
 * that is already filled when mapping runs.
 */
using System;
using System.Collections.Generic;

/************************************************************************
说明： 计价CLR导出的各个类的定义
************************************************************************/

namespace CLRBridgeImp
{
    public class SLBDMEngRecN
    {
        public UInt64 lID = 0;
        public string strQdLibId;
        public string strDeLibId;
        public string strQDName;
        public string strDEName;
        public bool bQdType;
        public double dOutDesignLevel;
        public double dNaturalLevel;
    }

    public class SLBDMFloorRecN
    {
        public UInt64 lID = 0;
        public string strEngFloor;
        public string strQualityFloor;
        public double dFloorUnderLevel;
        public double dFloorHeight;

        /// <summary>
        /// Copies all five fields; strings are immutable, so the clone is independent of the
        /// source.
        /// </summary>
        public SLBDMFloorRecN CloneMyself()
        {
            SLBDMFloorRecN sPara = new SLBDMFloorRecN();
            sPara.lID = this.lID;
            sPara.strEngFloor = this.strEngFloor;
            sPara.strQualityFloor = this.strQualityFloor;
            sPara.dFloorUnderLevel = this.dFloorUnderLevel;
            sPara.dFloorHeight = this.dFloorHeight;
            return sPara;
        }
    }

    public class SLBDMCompRelativeItemN
    {
        public UInt64 iRelType;
        public string strCompGUID;
        public string strEngFloor;
        public string strDispName;
        public string strAxisPosition;
    }

    public class SLBDMAddInfoItemN
    {
        public UInt64 iAddType;
        public string strAddInfo;
    }

    public class SLBDMComponentRecN
    {
        public UInt64 lID;
        public string strEngFloor;
        public string strCompGUID;
        public string strAxisPosition;
        public Int64 nCompType;
        public List<SLBDMCompRelativeItemN> cRelativeItemAry;
        public List<SLBDMAddInfoItemN> cAddInfoItemAry;
    }

    public class SLBDMAttrIdentityN
    {
        public string strCompGUID;
        public string strAttrGUID;
        public string strKuaIndex;
        public UInt64 nQdDePrivate;
    }

    public class SLBDMParamterN
    {
        public string strName;
        public string strKey;
        public string strValue;
    }

    public class SLBDMAttrRecN
    {
        public UInt64 lID;
        public SLBDMAttrIdentityN sAttrIdentity;
        public UInt64 lSectCode;
        public string strSectInfo;
        public string strDispName;
        public List<SLBDMParamterN> cAttrParamterAry;
        public string strMainAttrGUID;
        public Int64 nSubCompType;
    }

    public class SLBDMAttrRecordRecN
    {
        public UInt64 lID;
        public string strRefGUID;
        public string strIndex;
        public string strName;
        public string strUnit;
        public Int64 iItemType;
        public string strExpression;
    }

    public class SLBDMResultItemN
    {
        public Int64 iCharacter;
        public string strName;
        public string strDescription;
        public double dResult;
    }

    public class SLBDMResultSubCompItemN
    {
        public string strDispName;
        public string strSectInfo;
        public double dResult;
    }

    public class SLBDMResultSubItemN
    {
        public string strQuantityFloor;
        public List<SLBDMResultSubCompItemN> cResultSubCompItemAry;
    }

    public class SLBDMResultSubInfoN
    {
        public Int64 iSubType;
        public Int64 iResultType;
        public double dResult;
        public string strDescription;
        public List<SLBDMResultSubItemN> cResultSubItemAry;
    }

    public class SLBDMUserEditResultN
    {
        public string strDispName;
        public string strUnit;
        public string strQuantity;
        public string strPosition;
        public string strDeIndex;
        public string strDeName;
        public string strTongLevel;
        public string strFloor;
        public string strUniteFormula;
        public string strSplitFormula;
    }

    public class STableQdItemCharacterN
    {
        public string m_strItemName;
        public string m_strItemValue;
    }

    public class SLBDMQdItemFeatureN
    {
        public bool bIsTextItemFeature;
        public string strTextItemFeature;
        public List<STableQdItemCharacterN> cTableItemFeatureVec;
    }

    public class SLBDMDeFenLeiVarN
    {
        public string strVar;
        public string strDesc;
        public string strValue;
    }

    public class SLBDMResultRecN
    {
        public UInt64 lID;
        public Int64 iCalResultType;
        public Int64 iUnitType;
        public Int64 iMutiType;
        public bool bQDRec;
        public Int64 nQdListIndex;
        public SLBDMQdItemFeatureN sQdItemFeature;
        public SLBDMUserEditResultN sUserEditResult;
        public List<SLBDMResultItemN> cResultItemAry;
        public List<SLBDMResultSubInfoN> cZengJiaResult;
        public List<SLBDMResultSubInfoN> cKouJianResult;
        public List<SLBDMDeFenLeiVarN> cDeFenLeiVarVec;
        public double m_dMasterResult;

        /// <summary>
        /// Copies only the ID, bQDRec, the master result and three references. sQdItemFeature,
        /// sUserEditResult and cDeFenLeiVarVec point at the same objects as the source, so edits
        /// through one are seen by the other. The type fields, nQdListIndex and the other lists
        /// keep their defaults (0, null).
        /// </summary>
        public SLBDMResultRecN CloneMySelf()
        {
            SLBDMResultRecN s = new SLBDMResultRecN();
            s.sQdItemFeature = sQdItemFeature;
            s.sUserEditResult = sUserEditResult;
            s.m_dMasterResult = m_dMasterResult;
            s.cDeFenLeiVarVec = cDeFenLeiVarVec;
            s.lID = lID;
            s.bQDRec = bQDRec;
            return s;
        }

    }


    /// <summary>
    /// The six i*Index fields are positions in the matching lists of SLBDMResultDataN. The ci*
    /// fields are null until MapKeyToObjects fills them.
    /// </summary>
    public class SLBDMOneRecN
    {
        public Int64 iEngRecIndex;
        public Int64 iFloorRecIndex;
        public Int64 iComponentRecIndex;
        public Int64 iAttrRecIndex;
        public Int64 iAttrRecordRecIndex;
        public Int64 iResultRecIndex;

        public SLBDMEngRecN ciEngRecIndex;
        public SLBDMFloorRecN ciFloorRecIndex;
        public SLBDMComponentRecN ciComponentRecIndex;
        public SLBDMAttrRecN ciAttrRecIndex;
        public SLBDMAttrRecordRecN ciAttrRecordRecIndex;
        public SLBDMResultRecN ciResultRecIndex;

        public UInt64 lID;
        public string strMd5;

        /// <summary>
        /// Copies the six ci* references, strMd5 and lID, but not the i*Index positions, which stay
        /// 0. The clone shares the referenced records with its source, and calling MapKeyToObjects
        /// on the clone would resolve every position to the first entry of each list.
        /// </summary>
        public SLBDMOneRecN CloneMyself()
        {
            SLBDMOneRecN s = new SLBDMOneRecN();
            s.ciEngRecIndex = ciEngRecIndex;
            s.ciFloorRecIndex = ciFloorRecIndex;
            s.ciComponentRecIndex = ciComponentRecIndex;
            s.ciAttrRecIndex = ciAttrRecIndex;
            s.ciAttrRecordRecIndex = ciAttrRecordRecIndex;
            s.ciResultRecIndex = ciResultRecIndex;
            s.strMd5 = strMd5;
            s.lID = lID;
            return s;

        }


        /// <summary>
        /// Convert.ToInt32 throws OverflowException for a position outside the int range, and the
        /// List indexer throws ArgumentOutOfRangeException for a negative or too-large one. All six
        /// lists of refData must be non-null.
        /// </summary>
        public void MapKeyToObjects(SLBDMResultDataN refData)
        {
            ciEngRecIndex = refData.sEngRecAry[Convert.ToInt32(iEngRecIndex)];
            ciFloorRecIndex = refData.sFloorRecAry[Convert.ToInt32(iFloorRecIndex)];
            ciComponentRecIndex = refData.sComponentRecAry[Convert.ToInt32(iComponentRecIndex)];
            ciAttrRecIndex = refData.sAttrRecAry[Convert.ToInt32(iAttrRecIndex)];
            ciAttrRecordRecIndex = refData.sAttrRecordRecAry[Convert.ToInt32(iAttrRecordRecIndex)];
            ciResultRecIndex = refData.sResultRecAry[Convert.ToInt32(iResultRecIndex)];
        }
        /// <summary>
        /// Builds a key text from the attribute record's index, name and unit, then the feature
        /// text. A Qd result supplies either its text feature or each table item's name then value.
        /// Any other result supplies each variable's description, value and variable name. Example:
        /// strIndex "01", strName "W", strUnit "m2" and one table item ("H", "200") give
        /// "01Wm2H200". Both ciResultRecIndex and ciAttrRecordRecIndex must already be mapped.
        /// </summary>
        public string ToStringCalItem()
        {
            // Stays null when nothing is appended, for example when a non-Qd result has no
            // variable list; += on a null string simply yields the appended text.
            string sRetCalItem = null;
            SLBDMResultRecN cCalValue = ciResultRecIndex;
            if (cCalValue.bQDRec)
            {
                SLBDMQdItemFeatureN sQdItemFeature = cCalValue.sQdItemFeature;
                if (sQdItemFeature.bIsTextItemFeature)
                {
                    sRetCalItem = sQdItemFeature.strTextItemFeature;
                }
                else
                {
                    foreach (STableQdItemCharacterN character in cCalValue.sQdItemFeature.cTableItemFeatureVec)
                    {

                        sRetCalItem += character.m_strItemName;
                        sRetCalItem += character.m_strItemValue;
                    }
                }
            }
            else if (null != cCalValue.cDeFenLeiVarVec)
            {
                foreach (SLBDMDeFenLeiVarN sDeVarDesc in cCalValue.cDeFenLeiVarVec)
                {
                    sRetCalItem += sDeVarDesc.strDesc;
                    sRetCalItem += sDeVarDesc.strValue;
                    sRetCalItem += sDeVarDesc.strVar;
                }
            }

            // 各个字符串拼接
            SLBDMAttrRecordRecN cCalAtts = ciAttrRecordRecIndex;
            // Null parts concatenate as empty text, so a missing unit or feature shortens the key
            // rather than failing.
            return cCalAtts.strIndex + cCalAtts.strName + cCalAtts.strUnit + sRetCalItem;
        }
    }

    /// <summary>
    /// Groups one Qd row with its De rows; both kinds of position index sOneRecAry.
    /// </summary>
    public class SLBDMQdDeClassRecN
    {
        public Int64 nQdOneRecIndex;
        public List<Int64> cDeOneRecIndexVec;

        public SLBDMOneRecN cnQdOneRecIndex;
        public List<SLBDMOneRecN> ccDeOneRecIndexVec;
        public string strMd5AllSubDes;

        /// <summary>
        /// Builds a fresh list on each call, in the order of cDeOneRecIndexVec, which must be
        /// non-null. A duplicated position adds the same row object twice.
        /// </summary>
        public void MapKeyToObjects(List<SLBDMOneRecN> refObjs)
        {
            cnQdOneRecIndex = refObjs[Convert.ToInt32(nQdOneRecIndex)];
            ccDeOneRecIndexVec = new List<SLBDMOneRecN>();
            foreach (Int64 cDeOneRecIndexItem in cDeOneRecIndexVec)
            {
                ccDeOneRecIndexVec.Add(refObjs[Convert.ToInt32(cDeOneRecIndexItem)]);
            }
        }

        public void MakeMd5()
        {
        }


    }


    /// <summary>
    /// cNoParentQdRecVec holds positions in sOneRecAry. ccNoParentQdRecVec holds the rows they
    /// resolve to, as GetSummaryData fills it.
    /// </summary>
    public class SLBDMResultDataN
    {
        public List<SLBDMEngRecN> sEngRecAry;
        public List<SLBDMFloorRecN> sFloorRecAry;
        public List<SLBDMComponentRecN> sComponentRecAry;
        public List<SLBDMAttrRecN> sAttrRecAry;
        public List<SLBDMAttrRecordRecN> sAttrRecordRecAry;
        public List<SLBDMResultRecN> sResultRecAry;
        public List<SLBDMOneRecN> sOneRecAry;
        public List<SLBDMQdDeClassRecN> cQdDeClassRecVec;
        public List<Int64> cNoParentQdRecVec;

        public List<SLBDMOneRecN> ccNoParentQdRecVec;

        /// <summary>
        /// Appends a copy of refAtt's six data fields with a fresh lID one above the largest lID in
        /// the list. It returns the copy with its position, which can serve as an
        /// iAttrRecordRecIndex. Example: IDs 3, 7 and 5 give a new lID of 8 at position 3.
        /// </summary>
        public Tuple<SLBDMAttrRecordRecN, int> CloneAttrRecrec(SLBDMAttrRecordRecN refAtt)
        {
            // Starting from 0 means an empty list gives the new record lID 1.
            UInt64 lMaxtm = UInt64.MinValue;
            foreach (SLBDMAttrRecordRecN item in sAttrRecordRecAry)
            {
                UInt64 lrr = item.lID;
                lMaxtm = (lrr > lMaxtm) ? lrr : lMaxtm;

            }
            SLBDMAttrRecordRecN newAt = new SLBDMAttrRecordRecN();
            newAt.strUnit = refAtt.strUnit;
            newAt.strRefGUID = refAtt.strRefGUID;
            newAt.strIndex = refAtt.strIndex;
            newAt.iItemType = refAtt.iItemType;
            newAt.strExpression = refAtt.strExpression;
            newAt.strName = refAtt.strName;
            newAt.lID = lMaxtm + 1;
            sAttrRecordRecAry.Add(newAt);

            var nee = new Tuple<SLBDMAttrRecordRecN, int>(newAt, sAttrRecordRecAry.Count - 1);
            return nee;
        }

    }
}
