using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.ClientLogicData
{
    /// <summary>
    /// How hard an adventure fight is; the monsters' level grows with it.
    /// </summary>
    public enum PveDifficulty
    {
        Easy = 0,
        Normal = 1,
        Hard = 2,
    }

    /// <summary>
    /// The player's adventure run as the server last sent it. The way points are the rows of the
    /// adventure level table; a row with content is a special point with a box.
    /// </summary>
    public class ClientAdventrueContext
    {
        public AdventrueState State;
        public AdventrueEventType CurrentEvent;
        public int Honour;
        public int RebornCountLeftNum;
        public int RefreshCountLeftNum;
        public int FightStar;
        public int FightHonour;
        public int RewardHonour;
        public int CurrentLevel;
        public int PveLevelId;
        public int PveMonsterLevel;
        public PveDifficulty PveDifficulty;
        public List<int> HonourExchangeBufList = new List<int>();
        public List<int> HonourBufList = new List<int>();

        /// <summary>
        /// The roads offered, by index: (index, the event the road leads to).
        /// </summary>
        public List<KeyValuePair<int, AdventrueEventType>> RoadEventList = new List<KeyValuePair<int, AdventrueEventType>>();

        /// <summary>
        /// The special way points whose box is taken.
        /// </summary>
        public List<int> BonusTaken = new List<int>();

        public List<ProDropItemInfo> RewardItemList = new List<ProDropItemInfo>();

        public ConfAdventrueEventInfo CurrEventInfo
        {
            get { return LogicDataHelper.ConfigDataLoader.GetAdventrueEventInfo((int)this.CurrentEvent); }
        }

        public ConfAdventrueLevelInfo CurrLevelInfo
        {
            get { return (LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader).GetAdventrueLevelInfo(this.CurrentLevel); }
        }

        /// <summary>
        /// The first special way point after the current one, null when none is left.
        /// </summary>
        public ConfAdventrueLevelInfo GetNextSpecialPointInfo()
        {
            ClientConfigDataLoader loader = LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader;
            for (int level = this.CurrentLevel + 1; loader.GetAdventrueLevelInfo(level) != null; level++)
            {
                if (loader.GetAdventrueLevelInfo(level).Content.Count > 0)
                {
                    return loader.GetAdventrueLevelInfo(level);
                }
            }
            return null;
        }

        /// <summary>
        /// True while a reached special way point's box is not taken.
        /// </summary>
        public bool CheckHasValidBoxReward()
        {
            ClientConfigDataLoader loader = LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader;
            for (int level = 1; level <= this.CurrentLevel; level++)
            {
                ConfAdventrueLevelInfo info = loader.GetAdventrueLevelInfo(level);
                if (info != null && info.Content.Count > 0 && !this.BonusTaken.Contains(level))
                {
                    return true;
                }
            }
            return false;
        }

        public void Update(ProAdventrueInfo info)
        {
            this.State = (AdventrueState)info.State;
            this.CurrentEvent = (AdventrueEventType)info.CurrentEvent;
            this.Honour = info.Honour;
            this.RebornCountLeftNum = info.RebornCountLeftNum;
            this.RefreshCountLeftNum = info.RefreshCountLeftNum;
            this.FightStar = info.FightStar;
            this.FightHonour = info.FightHonour;
            this.RewardHonour = info.RewardHonour;
            this.CurrentLevel = info.CurrentLevel;
            this.PveLevelId = info.PveLevelId;
            this.PveMonsterLevel = info.PveMonsterLevel;
            this.PveDifficulty = (PveDifficulty)info.PveDifficulty;
            this.HonourExchangeBufList = new List<int>(info.HonourExchangeBufList);
            this.HonourBufList = new List<int>(info.HonourBufList);
            this.RoadEventList.Clear();
            for (int i = 0; i < info.RoadEventList.Count; i++)
            {
                this.RoadEventList.Add(new KeyValuePair<int, AdventrueEventType>(i, (AdventrueEventType)info.RoadEventList[i]));
            }
            this.BonusTaken = new List<int>(info.BonusTaken);
            this.RewardItemList = new List<ProDropItemInfo>(info.RewardItemList);
        }
    }
}
