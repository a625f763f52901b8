using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Daily task row keyed by Type; Reward starts empty rather than null.
    /// </summary>
    [Serializable]
     public class ConfDailyTaskInfo
    {
        // <summary>
        // Type
        // </summary>
        public int Type;

        // <summary>
        // AchieveNum
        // </summary>
        public int AchieveNum;

        // <summary>
        // Title
        // </summary>
        public string Title;

        // <summary>
        // Desc
        // </summary>
        public string Desc;

        // <summary>
        // NeedLevel
        // </summary>
        public int NeedLevel;

        // <summary>
        // SpriteIcon
        // </summary>
        public string SpriteIcon;

        // <summary>
        // Reward
        // </summary>
        public List<DailyTaskInfoReward> Reward = new List<DailyTaskInfoReward>();

    }
}
