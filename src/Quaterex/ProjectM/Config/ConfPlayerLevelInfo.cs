using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// LevelUpExp is uint, and the recover values are ushort.
    /// </summary>
    [Serializable]
     public class ConfPlayerLevelInfo
    {
        // <summary>
        // Level
        // </summary>
        public int Level;

        // <summary>
        // LevelUpExp
        // </summary>
        public uint LevelUpExp;

        // <summary>
        // RecoverStrength
        // </summary>
        public ushort RecoverStrength;

        // <summary>
        // RecoverEnergy
        // </summary>
        public ushort RecoverEnergy;

    }
}
