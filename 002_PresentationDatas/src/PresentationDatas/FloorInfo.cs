/*
 * Represents a floor of the tree, holding a floor record and its attribute nodes. TreeUnion merges
 * another floor's attributes by display name and passes matches to AttrNameInfo.TreeUnion, and
 * Clone deep-copies the attribute nodes.
 */
namespace PresentationDatas
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CLRBridgeImp;

    public class FloorInfo : ICloneable
    {
        //层属性.
        public SLBDMFloorRecN FloorAttr { get; set; }
        //属性名.
        public List<AttrNameInfo> AttrNames { get; set; }

        public FloorInfo()
        {
            AttrNames = new List<AttrNameInfo>();
            this.FloorAttr = null;
        }

        public void TreeUnion(FloorInfo otherOne)
        {
            // Unmatched attributes are held back until the loop ends, so two new attributes
            // sharing a display name in otherOne both get appended, and they stay shared with
            // otherOne.
            List<AttrNameInfo> appendAttrs = new List<AttrNameInfo>();

            //对于待合并的关系树的所有第三层属性.
            foreach (var oneAttr in otherOne.AttrNames)
            {
                //寻找这个属性是否已经存在.
                var fitAttrs = this.AttrNames.Where(xx => xx.AttrRec.strDispName == oneAttr.AttrRec.strDispName);
                if (fitAttrs.Any())
                {
                    fitAttrs.First().TreeUnion(oneAttr);
                }
                else
                {
                    appendAttrs.Add(oneAttr);
                }
            }

            this.AttrNames.AddRange(appendAttrs);
        }

        #region ICloneable 成员

        public object Clone()
        {
            FloorInfo floorInfo = new FloorInfo();
            // The floor record is assigned as is, not cloned.
            floorInfo.FloorAttr = this.FloorAttr;
            foreach (var oneAttr in this.AttrNames)
            {
                floorInfo.AttrNames.Add(oneAttr.Clone() as AttrNameInfo);
            }

            return floorInfo;
        }

        #endregion ICloneable 成员
    }
}
