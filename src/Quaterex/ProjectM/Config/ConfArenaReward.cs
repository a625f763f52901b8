using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Rank-range reward row. RankMin and RankMax bound the range, and the GlodMoney spelling is
    /// part of the serialized name.
    /// </summary>
    [Serializable]
     public class ConfArenaReward
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // RankMin
        // </summary>
        public int RankMin;

        // <summary>
        // RankMax
        // </summary>
        public int RankMax;

        // <summary>
        // GameMoney
        // </summary>
        public int GameMoney;

        // <summary>
        // GlodMoney
        // </summary>
        public int GlodMoney;

        // <summary>
        // Credit
        // </summary>
        public int Credit;

    }
}
