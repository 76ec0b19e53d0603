// Stand-in for the host program's native calculation engine (not part of this project): its own
// result-table types, which BridgeInterfaces.SplitStdFloor takes as raw pointers. The engine's
// real layouts are not known here; these plain unmanaged structs only let the bridge compile.
namespace CLRBridgeImp
{
    public struct SLBDMResultData
    {
    }

    public struct SChangeSheetsTables
    {
    }
}
