using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Slot unlock row keyed by Index, with both level requirements stored as ushort.
    /// </summary>
    [Serializable]
     public class ConfBattleTeamSlotUnlock
    {
        // <summary>
        // Index
        // </summary>
        public int Index;

        // <summary>
        // UnlockPlayerLevel
        // </summary>
        public ushort UnlockPlayerLevel;

        // <summary>
        // UnlockAccompanyLevel
        // </summary>
        public ushort UnlockAccompanyLevel;

    }
}
