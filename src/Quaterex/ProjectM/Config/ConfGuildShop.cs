using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Shop row; ItemNum is ushort, so at most 65535.
    /// </summary>
    [Serializable]
     public class ConfGuildShop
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

    }
}
