using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Starting card with its Location and SlotIndex.
    /// </summary>
    [Serializable]
     public class ConfInitCard
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // CardId
        // </summary>
        public int CardId;

        // <summary>
        // Location
        // </summary>
        public int Location;

        // <summary>
        // SlotIndex
        // </summary>
        public int SlotIndex;

    }
}
