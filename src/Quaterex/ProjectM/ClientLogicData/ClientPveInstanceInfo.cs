using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.ClientLogicData
{
    /// <summary>
    /// A PVE instance (a chapter) as the player has it: its difficulties in the order of the
    /// instance's table row, each with its levels in play order.
    /// </summary>
    public class ClientPveInstanceInfo
    {
        public ClientPveInstanceInfo(ConfPveInstanceInfo confInfo)
        {
            this.ConfPveInstanceInfo = confInfo;
            this.IsLock = true;
            ClientConfigDataLoader loader = LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader;
            foreach (int levelListId in confInfo.InstanceDifficultList)
            {
                this.DifficultList.Add(new ClientPveInstanceDifficultInfo(loader.GetPveLevelListInfo(levelListId)));
            }
        }

        public ConfPveInstanceInfo ConfPveInstanceInfo { get; private set; }

        public int InstanceId
        {
            get { return this.ConfPveInstanceInfo.InstanceId; }
        }

        public string InstanceName
        {
            get { return this.ConfPveInstanceInfo.Name; }
        }

        public bool IsLock { get; set; }

        public List<ClientPveInstanceDifficultInfo> DifficultList = new List<ClientPveInstanceDifficultInfo>();

        public uint TotalStarNumCurr
        {
            get
            {
                uint sum = 0;
                this.DifficultList.ForEach(diff => sum += diff.StarNumCurr);
                return sum;
            }
        }

        public uint TotalStarNumMax
        {
            get
            {
                uint sum = 0;
                this.DifficultList.ForEach(diff => sum += diff.StarNumMax);
                return sum;
            }
        }

        /// <summary>
        /// By the difficulty's name ("Easy", "Hard", "Hell"); null when the instance has none such.
        /// </summary>
        public ClientPveInstanceDifficultInfo GetDifficultInfo(string difficultName)
        {
            return this.DifficultList.Find(diff => diff.diffcultType.ToString() == difficultName);
        }

        public void Update(ProPveInstanceInfo proInfo)
        {
            this.IsLock = proInfo.IsLock;
            foreach (ClientPveInstanceDifficultInfo diff in this.DifficultList)
            {
                switch (diff.diffcultType)
                {
                    case InstanceDifficultType.Easy:
                        diff.Update(proInfo.EasyLevelInfo, proInfo.EasyLevelStarBonusTaken);
                        break;
                    case InstanceDifficultType.Hard:
                        diff.Update(proInfo.HardLevelInfo, proInfo.HardLevelStarBonusTaken);
                        break;
                    case InstanceDifficultType.Hell:
                        diff.Update(proInfo.HellLevelInfo, proInfo.HellLevelStarBonusTaken);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// One difficulty of an instance: its levels, stars and star boxes.
    /// </summary>
    public class ClientPveInstanceDifficultInfo
    {
        /// <summary>
        /// A star box's state, as boxState gives it.
        /// </summary>
        public const byte BoxStateLocked = 0;
        public const byte BoxStateCanTake = 1;
        public const byte BoxStateTaken = 2;

        public ClientPveInstanceDifficultInfo(ConfPveLevelListInfo confInfo)
        {
            this.ConfPveLevelListInfo = confInfo;
            foreach (int levelId in confInfo.SortLevelList)
            {
                this.LevelList.Add(new ClientPveLevelInfo(LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(levelId)));
            }
        }

        public ConfPveLevelListInfo ConfPveLevelListInfo { get; private set; }

        public InstanceDifficultType diffcultType
        {
            get { return this.ConfPveLevelListInfo.Difficulty; }
        }

        public List<ClientPveLevelInfo> LevelList = new List<ClientPveLevelInfo>();

        /// <summary>
        /// Bit i set: the box at index i of the level list's rewards is taken.
        /// </summary>
        public uint StarBonusTaken { get; private set; }

        public uint StarNumCurr
        {
            get
            {
                uint sum = 0;
                this.LevelList.ForEach(level => sum += level.StarNum);
                return sum;
            }
        }

        /// <summary>
        /// Three stars a level.
        /// </summary>
        public uint StarNumMax
        {
            get { return (uint)this.LevelList.Count * 3; }
        }

        /// <summary>
        /// One state per star box, in the order of the level list's rewards.
        /// </summary>
        public IEnumerable<byte> boxState
        {
            get
            {
                for (int i = 0; i < this.ConfPveLevelListInfo.Reward.Count; i++)
                {
                    if ((this.StarBonusTaken & (1u << i)) != 0)
                    {
                        yield return BoxStateTaken;
                    }
                    else
                    {
                        yield return this.StarNumCurr >= this.ConfPveLevelListInfo.Reward[i].StarNum ? BoxStateCanTake : BoxStateLocked;
                    }
                }
            }
        }

        public ClientPveLevelInfo GetLevelById(int levelId)
        {
            return this.LevelList.Find(level => level.LevelId == levelId);
        }

        /// <summary>
        /// The level after it in play order, null after the last.
        /// </summary>
        public ClientPveLevelInfo GetNextLevelById(int levelId)
        {
            int index = this.LevelList.FindIndex(level => level.LevelId == levelId);
            return index >= 0 && index + 1 < this.LevelList.Count ? this.LevelList[index + 1] : null;
        }

        /// <summary>
        /// The id of the last level that is open to play (the first level when all are locked).
        /// </summary>
        public int GetLastUnlockedLevel()
        {
            ClientPveLevelInfo last = this.LevelList[0];
            foreach (ClientPveLevelInfo level in this.LevelList)
            {
                if (!level.IsLock)
                {
                    last = level;
                }
            }
            return last.LevelId;
        }

        public void Update(List<ProPveInstanceLevelInfo> proLevelList, uint starBonusTaken)
        {
            this.StarBonusTaken = starBonusTaken;
            foreach (ProPveInstanceLevelInfo proLevel in proLevelList)
            {
                ClientPveLevelInfo level = GetLevelById(proLevel.LevelId);
                if (level != null)
                {
                    level.Update(proLevel);
                }
            }
        }
    }

    /// <summary>
    /// One level: lock, completion, stars and today's attempts. The object stays the same across
    /// updates, so screens holding it see the new values.
    /// </summary>
    public class ClientPveLevelInfo
    {
        public ClientPveLevelInfo(ConfPveLevelInfo confInfo)
        {
            this.ConfPveLevelInfo = confInfo;
            this.IsLock = true;
            foreach (PveLevelInfoBossItemDropList drop in confInfo.BossItemDropList)
            {
                this.BossbonusItemList.Add(new KeyValuePair<ItemType, int>(drop.Type, drop.Id));
            }
        }

        public ConfPveLevelInfo ConfPveLevelInfo { get; private set; }

        public int LevelId
        {
            get { return this.ConfPveLevelInfo.LevelId; }
        }

        public string LevelName
        {
            get { return this.ConfPveLevelInfo.Name; }
        }

        public bool IsLock { get; private set; }

        public bool IsCompleted { get; private set; }

        public uint StarNum { get; private set; }

        public uint CompletedCountToday { get; private set; }

        public uint RefreshCountToday { get; private set; }

        public uint MaxChallengeCount
        {
            get { return this.ConfPveLevelInfo.MaxChallengeCount; }
        }

        /// <summary>
        /// What the level's boss may drop: (type, id).
        /// </summary>
        public List<KeyValuePair<ItemType, int>> BossbonusItemList = new List<KeyValuePair<ItemType, int>>();

        public void Update(ProPveInstanceLevelInfo proLevel)
        {
            this.IsLock = proLevel.IsLock;
            this.IsCompleted = proLevel.IsCompleted;
            this.StarNum = proLevel.StarNum;
            this.CompletedCountToday = proLevel.CompletedCountToday;
            this.RefreshCountToday = proLevel.RefreshCountToday;
        }
    }
}
