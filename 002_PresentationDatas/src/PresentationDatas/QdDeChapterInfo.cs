/*
 * Forms the top of the merged tree: a chapter record with its Qd nodes. TreeUnion folds another
 * chapter in, merging Qd nodes whose records agree on strName, strIndex and strUnit through
 * QdInfo.TreeUnion and appending the rest after the loop.
 */
namespace PresentationDatas
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CLRBridgeImp;

    public class QdDeChapterInfo : ICloneable
    {
        //质点台记录.
        public List<QdInfo> _QdInfos { get; set; }

        public QdDeChapterInfo()
        {
            _QdInfos = new List<QdInfo>();
        }

        public SQdDeChapterN _QdDeChapter { get; set; }

        /// <summary>
        /// Only the Qd lists are merged; this chapter's _QdDeChapter is kept and otherOne's is
        /// ignored.
        /// </summary>
        public void TreeUnion(QdDeChapterInfo otherOne)
        {
            List<QdInfo> appendQds = new List<QdInfo>();

            //对于待合并的列表.
            foreach (var oneQd in otherOne._QdInfos)
            {
                //寻找这个质点是否已经存在.
                var qlrFits = this._QdInfos.Where(xx => xx.AttrRecRecQd.strName == oneQd.AttrRecRecQd.strName
                    && xx.AttrRecRecQd.strIndex == oneQd.AttrRecRecQd.strIndex
                    && xx.AttrRecRecQd.strUnit == oneQd.AttrRecRecQd.strUnit);

                if (qlrFits.Any())
                {
                    qlrFits.First().TreeUnion(oneQd);
                }
                else
                {
                    appendQds.Add(oneQd);
                }
            }

            // Appended nodes remain shared with otherOne.
            this._QdInfos.AddRange(appendQds);
        }

        #region ICloneable 成员

        public object Clone()
        {
            // The Qd nodes are deep-cloned, while _QdDeChapter is assigned as is.
            QdDeChapterInfo qdde = new QdDeChapterInfo();
            foreach (var qdInf in _QdInfos)
            {
                qdde._QdInfos.Add(qdInf.Clone() as QdInfo);
            }

            qdde._QdDeChapter = this._QdDeChapter;

            return qdde;
        }

        #endregion ICloneable 成员
    }
}
