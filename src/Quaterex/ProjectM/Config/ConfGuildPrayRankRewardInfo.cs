/*
 * Serializable config record holding only an integer Rank, with no methods.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfGuildPrayRankRewardInfo
    {
        // <summary>
        // Rank
        // </summary>
        public int Rank;

    }
}
