using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Gift entry; ItemNum is ushort, so at most 65535.
    /// </summary>
    [Serializable]
     public class ConfFirstRechargeGiftBox
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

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
