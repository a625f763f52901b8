using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Recharge row; the FirstRechargeBonusGlodNum spelling is part of the serialized name.
    /// </summary>
    [Serializable]
     public class ConfMallRecharge
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // RechargeGoldNum
        // </summary>
        public int RechargeGoldNum;

        // <summary>
        // BonusGoldNum
        // </summary>
        public int BonusGoldNum;

        // <summary>
        // RMBCostNum
        // </summary>
        public int RMBCostNum;

        // <summary>
        // FirstRechargeBonusGlodNum
        // </summary>
        public int FirstRechargeBonusGlodNum;

        // <summary>
        // IsMonthVIP
        // </summary>
        public bool IsMonthVIP;

        // <summary>
        // Desc
        // </summary>
        public string Desc;

        // <summary>
        // SortId
        // </summary>
        public int SortId;

        // <summary>
        // Tag
        // </summary>
        public string Tag;

        // <summary>
        // IOS_IAPID
        // </summary>
        public string IOS_IAPID;

    }
}
