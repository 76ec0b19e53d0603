/*
 * Turns one calculation result record into the text shown for it. For records with bQDRec set, it
 * returns the feature's own text when it is a text feature, and otherwise joins "name:value"
 * pairs, one per line. For other records it joins the non-null strVar entries, separated by ";"
 * and a line break. Separators go only between entries, never after the last one, and a missing
 * variable list gives an empty string.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PresentationDatas
{
    public static class CalStructFormatter
    {
        static public System.String Convert(CLRBridgeImp.SLBDMResultRecN calResult)
        {
            System.String text = System.String.Empty;

            if (calResult.bQDRec)
            {
                var feature = calResult.sQdItemFeature;
                if (feature.bIsTextItemFeature)
                {
                    return feature.strTextItemFeature;
                }

                int icounter = 0;
                foreach (var item in feature.cTableItemFeatureVec)
                {
                    text += item.m_strItemName;
                    text += ":";
                    text += item.m_strItemValue;
                    // The counter is compared with the item count, so the last item gets no line
                    // break; three items a=1, b=2, c=3 give "a:1", newline, "b:2", newline, "c:3".
                    if ((++icounter) != feature.cTableItemFeatureVec.Count())
                    {
                        text += System.Environment.NewLine;
                    }             
                }

                return text;
            }
            else
            {
                var cDeFenLeiVarVec = calResult.cDeFenLeiVarVec;

                if (cDeFenLeiVarVec != null)
                {
                    int icounter = 0;
                    foreach (var item in cDeFenLeiVarVec)
                    {
                        if (item.strVar != null)
                        {
                            text += item.strVar;
                            // Only entries with a non-null strVar are counted, so nulls anywhere
                            // in the list leave no trailing separator; entries x, null, y give
                            // "x;" then a newline then "y".
                            if ((++icounter) != cDeFenLeiVarVec.Count(xx => xx.strVar != null))
                            {
                                text += ";" + System.Environment.NewLine;
                            }                            
                        }
                    }
                    return text;
                }
                else
                {
                    // A null variable list gives the empty string.
                    return text;
                }
            }
        }
    }    
}
