using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Row keyed by Index, which its summary labels ID.
    /// </summary>
    [Serializable]
     public class ConfPlayerFightPowerGift
    {
        // <summary>
        // ID
        // </summary>
        public int Index;

        // <summary>
        // FightPower
        // </summary>
        public int FightPower;

        // <summary>
        // ContentId
        // </summary>
        public int ContentId;

    }
}
