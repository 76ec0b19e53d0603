/*
 * Holds formula parameter types with defaults of unit type 3, multiple type 1 and bUseFenQu false.
 * It also provides a helper whose GetFormula returns String.Empty for any record.
 */
using System;

namespace CLRBridgeImp
{
    internal class SLBDMResultParamN
    {
        public int iUnitType;
        public int iMutiType;
        public string strExpression;
        public SLBDMResultParamN()
        {//默认的单位和倍数类型
            iUnitType = 3;
            iMutiType = 1;
        }
    }

    internal class SLBDMFormulaParamN
    {
        public SLBDMResultParamN sResultParam;
        public string strQualityFloor;
        public bool bUseFenQu;
        public string strFenQuName;
        public SLBDMFormulaParamN()
        {
            bUseFenQu = false;
        }
    }

    public class CFormulaUtility
    {
        public string GetFormula(SLBDMResultRecN sCalRec)
        {
            return String.Empty;
        }
    }
}
