/*
 * Serializable config record pairing GradeItemId with a list of rank reward data IDs, initialised
 * to an empty list rather than null.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfDaoChangGradeData
    {
        // <summary>
        // GradeItemId
        // </summary>
        public int GradeItemId;

        // <summary>
        // RankRewardDataList
        // </summary>
        public List<int> RankRewardDataList = new List<int>();

    }
}
