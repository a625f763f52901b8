using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Shop row with both CurrencyPrice and GlodPrice; ItemNum is ushort.
    /// </summary>
    [Serializable]
     public class ConfMysteryShop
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
        // GlodPrice
        // </summary>
        public int GlodPrice;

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

    }
}
