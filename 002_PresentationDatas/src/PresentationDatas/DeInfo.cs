/*
 * Models a De node that owns floors, merges another De tree into itself floor by floor, and
 * numbers a set of De nodes by the strMd5 of a sampled record. TreeUnion matches floors on
 * strQualityFloor and passes each match to FloorInfo.TreeUnion. EncodeDeNode relies on
 * SampleOneRec, which follows the first floor, first attribute and first component down to one
 * record.
 */
namespace PresentationDatas
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CLRBridgeImp;

    public class DeInfo : ICloneable
    {
        //台份记录.
        public SLBDMAttrRecordRecN AttrRecRecDe { get; set; }
        //层.
        public List<FloorInfo> FloorNodes { get; set; }

        public DeInfo()
        {
            FloorNodes = new List<FloorInfo>();
            this.AttrRecRecDe = null;
        }

        public void TreeUnion(DeInfo otherOne)
        {
            // New floors are gathered here and appended only after the loop, so two unmatched
            // floors with the same key in otherOne are both added rather than merged with each
            // other.
            List<FloorInfo> appendFlors = new List<FloorInfo>();

            //对于待合并的台树的所有第二层.
            foreach (var oneflr in otherOne.FloorNodes)
            {
                //寻找这个层是否已经存在.
                var qlrFits = this.FloorNodes.Where(xx => xx.FloorAttr.strQualityFloor == oneflr.FloorAttr.strQualityFloor);
                if (qlrFits.Any())
                {
                    qlrFits.First().TreeUnion(oneflr);
                }
                else
                {
                    appendFlors.Add(oneflr);
                }
            }

            this.FloorNodes.AddRange(appendFlors);
        }

        #region ICloneable 成员

        public object Clone()
        {
            DeInfo deInfo = new DeInfo();
            deInfo.AttrRecRecDe = this.AttrRecRecDe;
            foreach (var oneFloor in this.FloorNodes)
            {
                deInfo.FloorNodes.Add(oneFloor.Clone() as FloorInfo);
            }

            return deInfo;
        }

        #endregion ICloneable 成员

        /// <summary>
        /// Numbers nodes in order of first strMd5 seen, starting at 1: samples with keys A, B, A
        /// give 1, 2, 1. Nodes with no sampled record are left out, and a node listed twice makes
        /// Add throw because keys compare by reference.
        /// </summary>
        public Dictionary<DeInfo, int> EncodeDeNode(List<DeInfo> deInfos)
        {
            Dictionary<DeInfo, int> result = new Dictionary<DeInfo, int>();

            Dictionary<string, int> tempEncode = new Dictionary<string, int>();
            int deIndex = 0;
            foreach (var oneDe in deInfos)
            {
                var sampleRec = this.SampleOneRec(oneDe);
                if (sampleRec != null)
                {
                    string md5Key = sampleRec.strMd5;
                    if (!tempEncode.ContainsKey(md5Key))
                    {
                        tempEncode.Add(md5Key, ++deIndex);
                    }

                    result.Add(oneDe, tempEncode[md5Key]);
                }
            }

            return result;
        }

        //抽样.
        public SLBDMOneRecN SampleOneRec(DeInfo deInfo)
        {
            // Every level is checked for emptiness first, so an incomplete tree yields null
            // instead of throwing.
            if (deInfo.FloorNodes.Any()
                && deInfo.FloorNodes.First().AttrNames.Any()
                && deInfo.FloorNodes.First().AttrNames.First()._ComponantOnAxis.Any()
                && deInfo.FloorNodes.First().AttrNames.First()._ComponantOnAxis.First()._OneCompRecs.Any())
            {
                return deInfo.FloorNodes.First().AttrNames.First()._ComponantOnAxis.First()._OneCompRecs.First();
            }

            return null;
        }
    }
}
