using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// ProfessionType is a plain int here, while other rows use the ProfessionType enum. Separate
    /// PVP move multipliers sit beside the normal ones.
    /// </summary>
    [Serializable]
     public class ConfCardProfessionInfo
    {
        // <summary>
        // ProfessionType
        // </summary>
        public int ProfessionType;

        // <summary>
        // ProfessionName
        // </summary>
        public string ProfessionName;

        // <summary>
        // InitPropertiesCriticalRate
        // </summary>
        public int InitPropertiesCriticalRate;

        // <summary>
        // InitPropertiesRangeDamageReduce
        // </summary>
        public int InitPropertiesRangeDamageReduce;

        // <summary>
        // InitPropertiesMoveSpeedMulti
        // </summary>
        public int InitPropertiesMoveSpeedMulti;

        // <summary>
        // InitPropertiesMoveAnimationSpeedMulti
        // </summary>
        public int InitPropertiesMoveAnimationSpeedMulti;

        // <summary>
        // InitAttackSpeedMulti
        // </summary>
        public int InitAttackSpeedMulti;

        // <summary>
        // InitHealSpeedMulti
        // </summary>
        public int InitHealSpeedMulti;

        // <summary>
        // PVPInitPropertiesMoveSpeedMulti
        // </summary>
        public int PVPInitPropertiesMoveSpeedMulti;

        // <summary>
        // PVPInitPropertiesMoveAnimationSpeedMulti
        // </summary>
        public int PVPInitPropertiesMoveAnimationSpeedMulti;

    }
}
