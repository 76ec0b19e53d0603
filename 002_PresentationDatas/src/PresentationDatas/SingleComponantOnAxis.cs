/*
 * Holds one component record and the value records listed under it, the leaf level of the merged
 * tree from which DeInfo.SampleOneRec draws its sample.
 */
namespace PresentationDatas
{
    using System;
    using System.Collections.Generic;
    using CLRBridgeImp;

    public class SingleComponantOnAxis : ICloneable
    {
        //成份值.
        public List<SLBDMOneRecN> _OneCompRecs { get; set; }
        //成份属性.
        public SLBDMComponentRecN _CompAttr { get; set; }

        public SingleComponantOnAxis()
        {
            _OneCompRecs = new List<SLBDMOneRecN>();
        }

        #region ICloneable 成员

        public object Clone()
        {
            // Clone makes a new list holding the same value records and reuses _CompAttr as is.
            SingleComponantOnAxis singleComponat = new SingleComponantOnAxis();
            foreach (var oneComp in this._OneCompRecs)
            {
                singleComponat._OneCompRecs.Add(oneComp);
            }

            singleComponat._CompAttr = this._CompAttr;

            return singleComponat;
        }

        #endregion ICloneable 成员
    }
}
