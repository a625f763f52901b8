using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Shop row; ItemNum is ushort, so one entry gives at most 65535 items.
    /// </summary>
    [Serializable]
     public class ConfArenaShop
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // CurrencyType
        // </summary>
        public CurrencyType CurrencyType;

        // <summary>
        // CurrencyPrice
        // </summary>
        public int CurrencyPrice;

        // <summary>
        // ItemType
        // </summary>
        public ItemType ItemType;

        // <summary>
        // ItemId
        // </summary>
        public int ItemId;

        // <summary>
        // ItemNum
        // </summary>
        public ushort ItemNum;

        // <summary>
        // TodayExchangeMax
        // </summary>
        public int TodayExchangeMax;

        // <summary>
        // TotalExchangeMax
        // </summary>
        public int TotalExchangeMax;

        // <summary>
        // ExchangeLevelLimit
        // </summary>
        public int ExchangeLevelLimit;

        // <summary>
        // IsExpire
        // </summary>
        public bool IsExpire;

    }
}
