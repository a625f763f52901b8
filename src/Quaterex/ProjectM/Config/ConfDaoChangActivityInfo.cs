using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Limits for fight and reinforcement cards. The sex limits are single ints while the substar
    /// and profession limits are lists, and every list starts empty rather than null.
    /// </summary>
    [Serializable]
     public class ConfDaoChangActivityInfo
    {
        // <summary>
        // ActiveId
        // </summary>
        public int ActiveId;

        // <summary>
        // FightCardSubStarLimited
        // </summary>
        public List<int> FightCardSubStarLimited = new List<int>();

        // <summary>
        // ReinforcementCardSubStarLimited
        // </summary>
        public List<int> ReinforcementCardSubStarLimited = new List<int>();

        // <summary>
        // FightCardSexLimited
        // </summary>
        public int FightCardSexLimited;

        // <summary>
        // ReinforcementCardSexLimited
        // </summary>
        public int ReinforcementCardSexLimited;

        // <summary>
        // FightCardProfessionLimited
        // </summary>
        public List<int> FightCardProfessionLimited = new List<int>();

        // <summary>
        // ReinforcementCardProfessionLimited
        // </summary>
        public List<int> ReinforcementCardProfessionLimited = new List<int>();

        // <summary>
        // FightCardProfessionNumLimited
        // </summary>
        public int FightCardProfessionNumLimited;

        // <summary>
        // LimitedInfo
        // </summary>
        public string LimitedInfo;

        // <summary>
        // RewardInfo
        // </summary>
        public List<DaoChangActivityInfoRewardInfo> RewardInfo = new List<DaoChangActivityInfoRewardInfo>();

        // <summary>
        // RefRewardInfo
        // </summary>
        public List<DaoChangActivityInfoRefRewardInfo> RefRewardInfo = new List<DaoChangActivityInfoRefRewardInfo>();

    }
}
