/*
 * Serializable config record keyed by RewardDataId that holds a Content list of
 * DaoChangRewardDetailDataContent entries and a RefContent list of unsigned integers; both lists
 * start empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfDaoChangRewardDetailData
    {
        // <summary>
        // RewardDataId
        // </summary>
        public int RewardDataId;

        // <summary>
        // Content
        // </summary>
        public List<DaoChangRewardDetailDataContent> Content = new List<DaoChangRewardDetailDataContent>();

        // <summary>
        // RefContent
        // </summary>
        public List<uint> RefContent = new List<uint>();

    }
}
