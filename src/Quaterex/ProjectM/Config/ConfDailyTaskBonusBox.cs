using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Bonus box row keyed by Index; Reward starts empty rather than null.
    /// </summary>
    [Serializable]
     public class ConfDailyTaskBonusBox
    {
        // <summary>
        // Index
        // </summary>
        public int Index;

        // <summary>
        // AchieveNum
        // </summary>
        public int AchieveNum;

        // <summary>
        // Desc
        // </summary>
        public string Desc;

        // <summary>
        // Reward
        // </summary>
        public List<DailyTaskBonusBoxReward> Reward = new List<DailyTaskBonusBoxReward>();

    }
}
