/*
 * Chooses one of two tree data provider types by the calculation data's IsQdOrDe flag, then
 * returns it with that calculation data already set in _CalData.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using PresentationDatas;
using CLRBridgeImp;


namespace PresentationDatas
{
    public static class DataProviderFac
    {
        public static TreeDataProvider CreateMaker(ClassicCalData calData)
        {
            TreeDataProvider tProvider = null;
            if(calData.IsQdOrDe)
                tProvider = new QdProjectDataProvider();
            else
                tProvider = new DeProjectDataProvider();
            tProvider._CalData = calData;
            return tProvider;
        }
    }
}
