using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Starting item; ItemNum is ushort, so at most 65535.
    /// </summary>
    [Serializable]
     public class ConfInitItem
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
