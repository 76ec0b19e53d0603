/*
 * Models a Qd node holding its record, its calculated records and the De nodes beneath it.
 * TreeUnion merges another Qd node, and the Encode methods number De nodes and calculated records
 * so that equal strMd5 values share a number.
 */
namespace PresentationDatas
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CLRBridgeImp;

    public class QdInfo : ICloneable
    {
        //质点记录.
        public SLBDMAttrRecordRecN AttrRecRecQd { get; set; }
        //计算数值集.
        public List<SLBDMOneRecN> QdCalItems { get; set; }
        //台尺寸.
        public List<DeInfo> DeInfos { get; set; }

        public QdInfo()
        {
            DeInfos = new List<DeInfo>();
            QdCalItems = new List<SLBDMOneRecN>();
            this.AttrRecRecQd = null;
        }

        /// <summary>
        /// Calculated records are appended wholesale, duplicates included; De nodes are matched on
        /// strName, strIndex and strUnit of their records and merged through DeInfo.TreeUnion, with
        /// unmatched ones appended after the loop.
        /// </summary>
        public void TreeUnion(QdInfo otherOne)
        {
            //对于质点计算值,直接添加.
            this.QdCalItems.AddRange(otherOne.QdCalItems);

            //对于不同的台数据
            List<DeInfo> appendDes = new List<DeInfo>();
            foreach (var oneDe in otherOne.DeInfos)
            {
                var deFits = this.DeInfos.Where(xx => xx.AttrRecRecDe.strName == oneDe.AttrRecRecDe.strName
                    && xx.AttrRecRecDe.strIndex == oneDe.AttrRecRecDe.strIndex
                    && xx.AttrRecRecDe.strUnit == oneDe.AttrRecRecDe.strUnit);

                if (deFits.Any())
                {
                    deFits.First().TreeUnion(oneDe);
                }
                else
                {
                    appendDes.Add(oneDe);
                }
            }

            this.DeInfos.AddRange(appendDes);
        }

        #region ICloneable 成员

        public object Clone()
        {
            QdInfo qd = new QdInfo();
            qd.AttrRecRecQd = this.AttrRecRecQd;
            foreach (var oneQdItem in this.QdCalItems)
            {
                // Calculated records are copied into a new list but not cloned, unlike the De
                // nodes below.
                qd.QdCalItems.Add(oneQdItem);
            }

            foreach (var oneDe in this.DeInfos)
            {
                qd.DeInfos.Add(oneDe.Clone() as DeInfo);
            }

            return qd;
        }

        #endregion ICloneable 成员

        //压缩台节点.
        public Dictionary<DeInfo, int> EncodeDe()
        {
            if (DeInfos.Any())
            {
                // EncodeDeNode does not depend on the node it is called on, so the first De node
                // simply serves as the receiver.
                return DeInfos.First().EncodeDeNode(this.DeInfos);
            }
            else
            {
                return new Dictionary<DeInfo, int>();
            }
        }

        //压缩质点,返回结果: key 计算结果.  ->   value 编号, 内容MD5 相同则编号相同
        public Dictionary<SLBDMOneRecN, int> EncodeQdCals()
        {
            // An empty or null list yields null here, whereas EncodeDe returns an empty
            // dictionary.
            if (QdCalItems == null || !QdCalItems.Any())
            {
                return null;
            }

            //结果集.
            Dictionary<SLBDMOneRecN, int> result = new Dictionary<SLBDMOneRecN, int>();

            Dictionary<string, int> tempEncode = new Dictionary<string, int>();
            int cabIndex = 0;
            // Numbers start at 1 in order of first appearance: strMd5 values X, Y, X map to 1, 2,
            // 1; a record listed twice makes Add throw.
            foreach (var oneQdRec in QdCalItems)
            {
                if (!tempEncode.ContainsKey(oneQdRec.strMd5))
                {
                    tempEncode.Add(oneQdRec.strMd5, ++cabIndex);
                }

                result.Add(oneQdRec, tempEncode[oneQdRec.strMd5]);
            }

            return result;
        }

        //抽样.
        public SLBDMOneRecN SampleOneQdRec()
        {
            if (QdCalItems.Any())
            {
                return QdCalItems.First();
            }

            return null;
        }
    }
}
