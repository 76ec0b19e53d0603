/*
 * Orders FloorInfo items by quality-floor string, handing each comparison to a SortTreeNodeObject
 * the comparer creates once and reuses.
 */
using CLRBridgeImp;
using System.Collections.Generic;

namespace PresentationDatas
{
    public class SortFloorInfo : IComparer<FloorInfo>
    {
        SortTreeNodeObject _strUtil;

        public SortFloorInfo()
        {
            _strUtil = new SortTreeNodeObject();
        }

        public int Compare(FloorInfo x, FloorInfo y)
        {
            return (_strUtil.CompareFloorString(x.FloorAttr.strQualityFloor, y.FloorAttr.strQualityFloor));
        }
    }
}
