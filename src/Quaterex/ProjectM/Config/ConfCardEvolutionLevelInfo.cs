using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Per-level ratios for evolution; the card level requirements are ushort.
    /// </summary>
    [Serializable]
     public class ConfCardEvolutionLevelInfo
    {
        // <summary>
        // EvolutionLevel
        // </summary>
        public int EvolutionLevel;

        // <summary>
        // HPMaxRatio
        // </summary>
        public int HPMaxRatio;

        // <summary>
        // AttackRatio
        // </summary>
        public int AttackRatio;

        // <summary>
        // DefendRatio
        // </summary>
        public int DefendRatio;

        // <summary>
        // NeedCardLevel
        // </summary>
        public ushort NeedCardLevel;

        // <summary>
        // NeedCardFlyLevel
        // </summary>
        public ushort NeedCardFlyLevel;

        // <summary>
        // AccompanyTransferRate
        // </summary>
        public int AccompanyTransferRate;

    }
}
