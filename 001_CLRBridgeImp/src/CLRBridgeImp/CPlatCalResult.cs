using System;

namespace CLRBridgeImp
{
    public class ValueTrip
    {
        public string _strName;
        public string _strFunc;
        public string _strValue;
        /// <summary>
        /// Fields start as empty strings rather than null.
        /// </summary>
        public ValueTrip()
        {
            _strName = String.Empty;
            _strFunc = String.Empty;
            _strValue = String.Empty;
        }
    }


    public class EvResult
    {
        public bool _bSuc;
        public double _dResult;
        /// <summary>
        /// A fresh result counts as failed with value 0 until _bSuc is set.
        /// </summary>
        public EvResult()
        {
            _bSuc = false;
            _dResult = 0;
        }
    }

    public class EvalExpre
    {
    }
}
