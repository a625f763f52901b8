using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Group row holding rise and reduce player counts; RankRewardDataList starts empty rather than
    /// null.
    /// </summary>
    [Serializable]
     public class ConfDaoChangActivityGroupInfo
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // GroupType
        // </summary>
        public DaoChangActivityGroupType GroupType;

        // <summary>
        // GroupDesc
        // </summary>
        public string GroupDesc;

        // <summary>
        // IconRes
        // </summary>
        public string IconRes;

        // <summary>
        // IconNum
        // </summary>
        public int IconNum;

        // <summary>
        // RiseRankPlayerNum
        // </summary>
        public int RiseRankPlayerNum;

        // <summary>
        // ReduceRankPlayerNum
        // </summary>
        public int ReduceRankPlayerNum;

        // <summary>
        // RankRewardDataList
        // </summary>
        public List<int> RankRewardDataList = new List<int>();

    }
}
