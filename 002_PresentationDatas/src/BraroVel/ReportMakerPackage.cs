using CLRBridgeImp;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Document;
using PresentationDatas;
namespace BraroVel
{
}
