using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Unlock levels are ushort, so each one is limited to 0 through 65535.
    /// </summary>
    [Serializable]
     public class ConfAccompanyEquipKongfuUnlock
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // EquipUnlockPlayerLevel
        // </summary>
        public ushort EquipUnlockPlayerLevel;

        // <summary>
        // KongfuUnlockPlayerLevel
        // </summary>
        public ushort KongfuUnlockPlayerLevel;

    }
}
