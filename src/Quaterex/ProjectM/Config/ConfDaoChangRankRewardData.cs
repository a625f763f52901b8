/*
 * Serializable config record pairing RankRewardDataId with a Content list of integers, initialised
 * to an empty list rather than null.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfDaoChangRankRewardData
    {
        // <summary>
        // RankRewardDataId
        // </summary>
        public int RankRewardDataId;

        // <summary>
        // Content
        // </summary>
        public List<int> Content = new List<int>();

    }
}
