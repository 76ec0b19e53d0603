/*
 * Holds one attribute node of the merged report tree: an attribute record plus its component
 * lists, which FloorInfo matches by the record's display name.
 */
namespace PresentationDatas
{
    using System;
    using System.Collections.Generic;
    using CLRBridgeImp;

    public class AttrNameInfo : ICloneable
    {
        //属性记录.
        public SLBDMAttrRecN AttrRec { get; set; }

        //各层.
        public List<SingleComponantOnAxis> _ComponantOnAxis { get; set; }

        public AttrNameInfo()
        {
            _ComponantOnAxis = new List<SingleComponantOnAxis>();

            this.AttrRec = null;
        }

        /// <summary>
        /// Appends every component of otherOne with no matching or de-duplication; the added
        /// objects are shared with otherOne, not cloned.
        /// </summary>
        public void TreeUnion(AttrNameInfo otherOne)
        {
            _ComponantOnAxis.AddRange(otherOne._ComponantOnAxis);
        }

        #region ICloneable 成员

        public object Clone()
        {
            AttrNameInfo attrName = new AttrNameInfo();
            attrName.AttrRec = this.AttrRec;
            foreach (var onDe in this._ComponantOnAxis)
            {
                // Each component is cloned, while AttrRec is assigned as is.
                attrName._ComponantOnAxis.Add(onDe.Clone() as SingleComponantOnAxis);
            }

            return attrName;
        }

        #endregion ICloneable 成员
    }
}
