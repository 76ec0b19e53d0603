using System;
using System.Linq;

namespace CLRBridgeImp
{
    public class BridgeInterfaces
    {
        /// <summary>
        /// Has the engine fill the tables of the summary for the GUIDs (a 定额 project, bQdOrDe false,
        /// asks for the 定额 GUID alone) and resolves every index to its object. False when the
        /// engine has no such summary.
        /// </summary>
        public bool GetSummaryData(string strDbPath, string strQdGuid, string strDeGuid,
            SChangeSheetsTablesN changeInfo, SLBDMResultDataN resultData, bool bQdOrDe)
        {
            if (!DiffDbFile.FillSummary(strDbPath, strQdGuid, strDeGuid, bQdOrDe, changeInfo, resultData))
            {
                return false;
            }
            foreach (SLBDMOneRecN oneRec in resultData.sOneRecAry)
            {
                oneRec.MapKeyToObjects(resultData);
            }
            foreach (SLBDMQdDeClassRecN oneClass in resultData.cQdDeClassRecVec)
            {
                oneClass.MapKeyToObjects(resultData.sOneRecAry);
            }
            resultData.ccNoParentQdRecVec = resultData.cNoParentQdRecVec
                .Select(xx => resultData.sOneRecAry[Convert.ToInt32(xx)]).ToList();
            changeInfo.MapKeyToObjects(resultData);
            foreach (SVCalRowN row in changeInfo.m_cVCalTable)
            {
                row.m_cQdDeChapterInfo = changeInfo.m_cQdDeChapterTbl[row.m_iQdDeChapterInfo];
            }
            return true;
        }

        /// <summary>
        /// Takes raw pointers, so the assembly must be compiled with unsafe code allowed.
        /// </summary>
        protected unsafe void SplitStdFloor(SLBDMResultData* sResultData, SChangeSheetsTables* sNewTbls)
        {
        }
    }
}
