using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Row keyed by Index; GoldMoneyNum is uint.
    /// </summary>
    [Serializable]
     public class ConfPlayerLevelProfit
    {
        // <summary>
        // ID
        // </summary>
        public int Index;

        // <summary>
        // NeedLevel
        // </summary>
        public int NeedLevel;

        // <summary>
        // GoldMoneyNum
        // </summary>
        public uint GoldMoneyNum;

    }
}
