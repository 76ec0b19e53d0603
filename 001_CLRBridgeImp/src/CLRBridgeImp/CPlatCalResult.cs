/*
 * Evaluates arithmetic text with a small recursive-descent parser. Evaluation resets the shared
 * cursor and calls ParseSum, which folds + and - over ParseProduct, which folds * and / over
 * ParseUnary. ParseUnary reads unary minus, a parenthesised sub-expression, a number or a name. As
 * a result, * and / bind tighter than + and -, and each level folds left to right. All levels
 * advance the same _strExpr/_iPos cursor, skipping whitespace before each token. A parse problem
 * is thrown as FormatException and reported as an EvResult with _bSuc false.
 */
using System;
using System.Collections.Generic;

namespace CLRBridgeImp
{
    public class ValueTrip
    {
        public string _strName;
        public string _strFunc;
        public string _strValue;
        public ValueTrip()
        {
            _strName = String.Empty;
            _strFunc = String.Empty;
            _strValue = String.Empty;
        }
    }


    /// <summary>
    /// Starts as failure with 0, so any early return from Evaluation reports failure.
    /// </summary>
    public class EvResult
    {
        public bool _bSuc;
        public double _dResult;
        public EvResult()
        {
            _bSuc = false;
            _dResult = 0;
        }
    }

    /// <summary>
    /// Evaluates a quota expression: decimal numbers, names, + - * /, unary minus and parentheses.
    /// Each name takes the value of the ValueTrip with that _strName.
    /// </summary>
    public class EvalExpre
    {
        /// <summary>
        /// Parse state lives in these fields, so one instance can evaluate only one expression at a
        /// time.
        /// </summary>
        private string _strExpr;
        private int _iPos;
        private List<ValueTrip> _values;

        /// <summary>
        /// An empty expression, a syntax error or an unknown name leaves _bSuc false.
        /// </summary>
        public EvResult Evaluation(string strExpression, List<ValueTrip> values)
        {
            EvResult result = new EvResult();
            if (String.IsNullOrWhiteSpace(strExpression))
            {
                return result;
            }
            _strExpr = strExpression;
            _iPos = 0;
            // A null list acts as empty, so any name in the expression fails the lookup.
            _values = values ?? new List<ValueTrip>();
            try
            {
                double dValue = ParseSum();
                SkipSpaces();
                // Leftover text means a malformed tail, as in "2 3" or "2)". It fails instead of
                // returning the partial value 2.
                if (_iPos != _strExpr.Length)
                {
                    return result;
                }
                result._dResult = dValue;
                result._bSuc = true;
            }
            catch (FormatException)
            {
                result._bSuc = false;
            }
            return result;
        }

        /// <summary>
        /// Left fold: "8-2-1" is read as (8-2)-1 = 5.
        /// </summary>
        private double ParseSum()
        {
            double dValue = ParseProduct();
            while (TakeOneOf("+-", out char cOp))
            {
                double dRight = ParseProduct();
                dValue = (cOp == '+') ? dValue + dRight : dValue - dRight;
            }
            return dValue;
        }

        private double ParseProduct()
        {
            double dValue = ParseUnary();
            while (TakeOneOf("*/", out char cOp))
            {
                double dRight = ParseUnary();
                // Division by zero follows double rules and gives infinity or NaN, still with
                // _bSuc true.
                dValue = (cOp == '*') ? dValue * dRight : dValue / dRight;
            }
            return dValue;
        }

        private double ParseUnary()
        {
            // Recursion lets minus signs stack: "--2" gives 2, and "2*-3" gives -6.
            if (TakeOneOf("-", out char cOp))
            {
                return -ParseUnary();
            }
            SkipSpaces();
            if (_iPos >= _strExpr.Length)
            {
                throw new FormatException("Unexpected end of expression");
            }
            char c = _strExpr[_iPos];
            // Example with a = 4: in "a*(2+3)" the parenthesis restarts at ParseSum, giving 5, and
            // the result is 20.
            if (c == '(')
            {
                _iPos++;
                double dValue = ParseSum();
                if (!TakeOneOf(")", out cOp))
                {
                    throw new FormatException("Missing )");
                }
                return dValue;
            }
            int iStart = _iPos;
            // Only digits and dots are taken, with no sign or exponent. "1.2.3" or a lone "."
            // makes Double.Parse throw FormatException, which is caught.
            if (Char.IsDigit(c) || c == '.')
            {
                while (_iPos < _strExpr.Length && (Char.IsDigit(_strExpr[_iPos]) || _strExpr[_iPos] == '.'))
                {
                    _iPos++;
                }
                return Double.Parse(_strExpr.Substring(iStart, _iPos - iStart), System.Globalization.CultureInfo.InvariantCulture);
            }
            // A name runs over letters, digits and '_'. A leading '+' or other symbol yields an
            // empty name and fails as unknown.
            while (_iPos < _strExpr.Length && (Char.IsLetterOrDigit(_strExpr[_iPos]) || _strExpr[_iPos] == '_'))
            {
                _iPos++;
            }
            string strName = _strExpr.Substring(iStart, _iPos - iStart);
            // Takes the first ValueTrip whose _strName matches exactly, case included.
            ValueTrip found = _values.Find(xx => xx._strName == strName);
            if (strName.Length == 0 || found == null)
            {
                throw new FormatException("Unknown name: " + strName);
            }
            // Parsed with the current culture; a non-numeric value throws FormatException and
            // fails the evaluation.
            return Double.Parse(found._strValue);
        }

        private bool TakeOneOf(string strOps, out char cOp)
        {
            SkipSpaces();
            // '\0' marks the end of the text, so no operator matches there.
            cOp = (_iPos < _strExpr.Length) ? _strExpr[_iPos] : '\0';
            if (cOp == '\0' || strOps.IndexOf(cOp) < 0)
            {
                return false;
            }
            _iPos++;
            return true;
        }

        private void SkipSpaces()
        {
            while (_iPos < _strExpr.Length && Char.IsWhiteSpace(_strExpr[_iPos]))
            {
                _iPos++;
            }
        }
    }
}
