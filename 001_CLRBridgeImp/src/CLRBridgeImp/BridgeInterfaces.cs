namespace CLRBridgeImp
{
    public class BridgeInterfaces
    {
        /// <summary>
        /// Takes raw pointers, so the assembly must be compiled with unsafe code allowed.
        /// </summary>
        protected unsafe void SplitStdFloor(SLBDMResultData* sResultData, SChangeSheetsTables* sNewTbls)
        {
        }
    }
}
