using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Per-level stat ratios, keyed by OverFlyLevel.
    /// </summary>
    [Serializable]
     public class ConfCardOverFlyLevelInfo
    {
        // <summary>
        // OverFlyLevel
        // </summary>
        public int OverFlyLevel;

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

    }
}
