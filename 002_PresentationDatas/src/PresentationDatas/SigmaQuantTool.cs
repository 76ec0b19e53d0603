/*
 * Derives a Double quantity for a result record. GetResult, the public entry, returns the record's
 * m_dMasterResult as stored and does not read the attribute record. The private helpers compute a
 * figure either from the item, deduction and increment arrays or by evaluating the attribute's
 * expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CLRBridgeImp;

namespace PresentationDatas
{
    public static class SigmaQuantTool
    {
        static string _BigA { get; set; }
        static private Double GetNormalResult(SLBDMResultRecN sRec, SLBDMAttrRecordRecN sAttr)
        {
            // Starts at 0, adds the first item whose name equals _BigA, subtracts deductions and
            // adds increments. For example, an item of 10, one type-3 deduction of 2 and one
            // type-2 increment whose sub items hold 0.5 and 0.5 give 10 - 2 + 1 = 9.
            Double dRt = 0;
            if (sRec.cResultItemAry != null && sRec.cResultItemAry.Any())
            {
                var aLRes = sRec.cResultItemAry.Find(
                    xx=> xx.strName == _BigA);
                if(aLRes != null)
                {
                    dRt += aLRes.dResult;
                }
            }

            if( sRec.cKouJianResult != null && sRec.cKouJianResult.Any())
            {
                dRt -= sRec.cKouJianResult.Sum(
                    aa => (aa.iResultType == 3)? aa.dResult :
                    aa.cResultSubItemAry.Sum(
                        bb => bb.cResultSubCompItemAry.Sum(
                            cc => cc.dResult)));
            }

            if( sRec.cZengJiaResult != null && sRec.cZengJiaResult.Any() )
            {
                //bmIIResultDiffPositive 1
                //bmIIResultDiffNegative 2
                //bmIIResultKouJian 3
                //bmIIResultQuota 4
                HashSet<Int64> useCurrQuant = new HashSet<long>();
                // For increments, types 1 and 3 use their own dResult, and every other type sums
                // its sub items' component results.
                useCurrQuant.Add(1);
                useCurrQuant.Add(3);

                dRt += sRec.cZengJiaResult.Sum(
                    aa => (!useCurrQuant.Contains(aa.iResultType))?
                     aa.cResultSubItemAry.Sum(
                        bb => bb.cResultSubCompItemAry.Sum(
                            cc => cc.dResult)) : aa.dResult);
            }

            return dRt;
        }

        static private Double GetExpressionResult(SLBDMResultRecN sRec, SLBDMAttrRecordRecN sAttr)
        {
            Double dRt = 0;
            // With no items the result is 0 without any evaluation. A failed evaluation also gives
            // 0, so 0 does not tell a failure apart from a real zero.
            if (null == sRec.cResultItemAry)
            {
                return dRt;
            }

            List<ValueTrip> valueTrip = new List<ValueTrip>();
            foreach (SLBDMResultItemN aa in sRec.cResultItemAry)//根据计算出的依赖属性结果，生成表达式计算所需的变量信息
            {
                ValueTrip temValueTrip = new ValueTrip();
                temValueTrip._strName = aa.strName;
                temValueTrip._strValue = aa.dResult.ToString();
                valueTrip.Add(temValueTrip);
            }

            EvalExpre quotaExpression = new EvalExpre();
            EvResult evaluationResult = quotaExpression.Evaluation(sAttr.strExpression, valueTrip);
            if (evaluationResult._bSuc)
            {
                dRt = evaluationResult._dResult;
            }
            return dRt;
        }

        static public Double GetResult(SLBDMResultRecN sRec, SLBDMAttrRecordRecN sAttr)
        {
            return sRec.m_dMasterResult;
        }
    }
}
