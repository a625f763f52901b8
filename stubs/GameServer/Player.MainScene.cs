// Stand-in for the game server: the player's main scene state (time rewards, daily tasks, sign-in, names, dao chang).
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>
        /// Time rewards a new player has waiting.
        /// </summary>
        public const int InitTimeRewardCount = 3;

        public int TimeRewardCount = InitTimeRewardCount;

        /// <summary>
        /// The day's tasks; made from the daily task table at the first login of the day.
        /// </summary>
        public List<ProDailyTaskInfo> DailyTasks;
        public DateTime DailyTaskDay;
        public readonly List<int> DailyTaskBonusBoxTaken = new List<int>();

        public int SignedDays;
        public DateTime LastSignInDay;

        /// <summary>
        /// Every name the player has had; none can be taken again.
        /// </summary>
        public readonly HashSet<string> UsedNames = new HashSet<string>();

        public DaoChangActivityState DaoChangState = DaoChangActivityState.Application;
        public bool DaoChangApplied;

        /// <summary>
        /// When strength and energy last grew by one (or were last full).
        /// </summary>
        public DateTime StrengthRecoverTime = DateTime.Now;
        public DateTime EnergyRecoverTime = DateTime.Now;

        public uint GetItemCount(int itemId)
        {
            uint count;
            Items.TryGetValue(itemId, out count);
            return count;
        }
    }
}
