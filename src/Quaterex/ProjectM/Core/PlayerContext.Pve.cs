/*
 * Keeps the PVE state the server sends and computes today's limits and prices from it. The first
 * PlayerPveInfoNtf builds one entry per instance in the design table, later notices update those
 * entries, and an update that opens a locked instance is held until the screens read and clear it.
 * Refill and strength counts and prices combine that state with the VIP row for the current
 * VIPLevel and with the supplement table. Requests go out through Send, most acks are raised
 * unchanged, and adventure notices refresh clientAdventrueInfo in place. The instance queries read
 * the dictionary that the first notice creates.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// PVE: the instances and their levels, the level battles, sweeps, strength purchases, item
    /// use and the adventure run.
    /// </summary>
    public partial class PlayerContext
    {
        /// <summary>
        /// Called from RegisterHandlers at construction. The adventure acks hand only msg.Result to
        /// their events, while the other acks pass the whole message.
        /// </summary>
        private void RegisterPveHandlers()
        {
            Register<PlayerPveInfoNtf>(OnPlayerPveInfoNtf);
            Register<PveBattleStartAck>(msg => Raise(EventOnPveBattleStartAck, msg));
            Register<PveBattleEndAck>(msg => Raise(EventOnPveBattleEndAck, msg));
            Register<InstanceSweepAck>(msg => Raise(EventOnInstanceSweepAck, msg));
            Register<InstanceChallengeRefreshAck>(msg => Raise(EventOnInstanceChallengeRefreshAck, msg));
            Register<StrengthEnergySupplementAck>(msg => Raise(EventOnStrengthEnergySupplementAck, msg));
            Register<ItemUseAck>(msg => Raise(EventOnItemUseAck, msg));
            Register<PveInstanceStarBonusAck>(msg => Raise(EventOnPveInstanceStarBonusAck, msg));
            // No event is raised for this notice; screens read clientAdventrueInfo after it, which
            // Update refreshes in place.
            Register<AdventrueInfoNtf>(msg => this.clientAdventrueInfo.Update(msg.Info));
            Register<AdventrueInfoAck>(msg => Raise(EventOnAdventrueInfoAck, msg.Result));
            Register<AdventureRoadListAck>(msg => Raise(EventOnAdventureRoadListAck, msg.Result));
            Register<AdventureRoadChoooseAck>(msg => Raise(EventOnAdventureRoadChoooseAck, msg.Result));
            Register<AdventureGetRewardAck>(msg => Raise(EventOnAdventureGetRewardAck, msg.Result));
            Register<AdventureHonourExchangeAck>(msg => Raise(EventOnAdventureHonourExchangeAck, msg.Result));
            Register<AdventureRefreshAck>(msg => Raise(EventOnAdventureRefreshAck, msg.Result));
            Register<AdventureBonusBoxAck>(msg => Raise(EventOnAdventureBonusBoxAck, msg));
        }

        #region Instances and levels

        /// <summary>
        /// Keyed by instance id and null until the first PlayerPveInfoNtf; OnPlayerPveInfoNtf uses
        /// that null to tell the first notice from an update.
        /// </summary>
        private Dictionary<int, ClientPveInstanceInfo> _pveInstanceDict;
        /// <summary>
        /// -1 means no unlock is waiting to be shown. Only an update notice sets it, and
        /// DeleteNextUnlockInstanceInfo resets it.
        /// </summary>
        private int _nextUnlockInstanceId = -1;

        /// <summary>
        /// Strength bought with gold today.
        /// </summary>
        public int StrengthSupplementCount { get; private set; }

        /// <summary>
        /// The instances in their table's sort order.
        /// </summary>
        public List<ClientPveInstanceInfo> GetInstanceInfoList()
        {
            // A new list on each call, so the caller may sort or trim it without touching the
            // dictionary.
            List<ClientPveInstanceInfo> list = new List<ClientPveInstanceInfo>(this._pveInstanceDict.Values);
            // Ascending SortId; instances with SortId 3, 1 and 2 come back in the order 1, 2, 3.
            list.Sort((a, b) => a.ConfPveInstanceInfo.SortId.CompareTo(b.ConfPveInstanceInfo.SortId));
            return list;
        }

        public ClientPveInstanceInfo GetInstanceInfoById(int instanceId)
        {
            ClientPveInstanceInfo info;
            // Null both before the first notice and for an id that has no entry.
            return this._pveInstanceDict != null && this._pveInstanceDict.TryGetValue(instanceId, out info) ? info : null;
        }

        /// <summary>
        /// The first open level not yet completed, difficulty by difficulty; both null when the
        /// instance has none.
        /// </summary>
        public void GetLastUnFinishedLevelInfo(int instanceId, out ClientPveInstanceDifficultInfo difficult, out ClientPveLevelInfo level)
        {
            difficult = null;
            level = null;
            ClientPveInstanceInfo instance = GetInstanceInfoById(instanceId);
            // Difficulties are taken in DifficultList order, so an open level in an earlier
            // difficulty is returned before any level in a later one.
            foreach (ClientPveInstanceDifficultInfo diff in instance.DifficultList)
            {
                // Skips locked and completed levels. Find gives null when nothing matches, and the
                // loop then moves on to the next difficulty.
                level = diff.LevelList.Find(elem => !elem.IsLock && !elem.IsCompleted);
                if (level != null)
                {
                    difficult = diff;
                    return;
                }
            }
        }

        /// <summary>
        /// The instance a won level unlocked and the player has not yet been told of; -1 for none.
        /// </summary>
        public int? ReadNextUnlockInstanceInfo()
        {
            // Callers test for -1, since the value comes from an int field and always has a value.
            return this._nextUnlockInstanceId;
        }

        public void DeleteNextUnlockInstanceInfo()
        {
            // Reading does not clear the id, so this is called once the tip has been shown;
            // otherwise the same instance would be reported again.
            this._nextUnlockInstanceId = -1;
        }

        /// <summary>
        /// Today's attempt refills left for the level, by the player's VIP level.
        /// </summary>
        public int GetPveLevelReleaseRefreshCount(int instanceId, InstanceDifficultType difficulty, int levelId)
        {
            // Uses the VIP row for VIPLevel, which OnPlayerInfoNtf keeps current.
            ConfVIPPrivilege vip = (LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader).GetVIPPrivilege(VIPLevel);
            // Allowed refills minus today's refills, floored at 0. With 3 allowed and 1 used this
            // gives 2; with 5 used it gives 0 rather than -2.
            return Math.Max(0, vip.InstanceChallengeRefreshCount - (int)GetPveLevel(instanceId, difficulty, levelId).RefreshCountToday);
        }

        /// <summary>
        /// The gold the next attempt refill costs; the VIP row's last price once its list runs out.
        /// </summary>
        public int GetPveLevelRefreshCost(int instanceId, InstanceDifficultType difficulty, int levelId)
        {
            List<int> costList = (LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader).GetVIPPrivilege(VIPLevel).InstanceChallengeRefreshCost;
            // Indexes the price list by today's refill count, capped at the last entry. For [10,
            // 20, 50], a count of 0 costs 10, a count of 2 costs 50, and a count of 7 also costs
            // 50.
            return costList[Math.Min((int)GetPveLevel(instanceId, difficulty, levelId).RefreshCountToday, costList.Count - 1)];
        }

        public int GetReleaseStrengthSupplementCount()
        {
            ConfVIPPrivilege vip = (LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader).GetVIPPrivilege(VIPLevel);
            // VIP allowance minus today's purchases, floored at 0. With 4 allowed and 6 bought
            // this gives 0.
            return Math.Max(0, vip.StrengthSupplementCount - this.StrengthSupplementCount);
        }

        /// <summary>
        /// The gold the next strength purchase costs; the table's last price once it runs out.
        /// </summary>
        public int GetStrengthSupplementCost()
        {
            ClientConfigDataLoader loader = LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader;
            ConfStrengthEnergySupplement supplement = null;
            // Starts at the row for the next purchase and steps down until a row exists. If the
            // table has rows 1 to 5 and 7 have been bought, rows 8, 7 and 6 are tried and row 5's
            // price is used.
            for (int count = this.StrengthSupplementCount + 1; count > 0 && supplement == null; count--)
            {
                supplement = loader.GetStrengthEnergySupplement(count);
            }
            return supplement.StrengthSupplementCost;
        }

        private ClientPveLevelInfo GetPveLevel(int instanceId, InstanceDifficultType difficulty, int levelId)
        {
            // The difficulty is looked up by its enum member's name, as ToString gives it.
            return GetInstanceInfoById(instanceId).GetDifficultInfo(difficulty.ToString()).GetLevelById(levelId);
        }

        /// <summary>
        /// The first notice makes every instance of the table; a later one that opens a locked
        /// instance records it for the unlock tips.
        /// </summary>
        private void OnPlayerPveInfoNtf(PlayerPveInfoNtf ntf)
        {
            // A null dictionary marks the first notice since this context was made.
            bool isUpdate = this._pveInstanceDict != null;
            if (!isUpdate)
            {
                this._pveInstanceDict = new Dictionary<int, ClientPveInstanceInfo>();
                // Every instance in the design table gets an entry, including those the notice
                // leaves out.
                foreach (KeyValuePair<int, ConfPveInstanceInfo> pair in (LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader).GetPveInstanceInfoMap())
                {
                    this._pveInstanceDict[pair.Key] = new ClientPveInstanceInfo(pair.Value);
                }
            }
            foreach (ProPveInstanceInfo proInfo in ntf.InstanceList)
            {
                // Entries for ids that are not in the design table are skipped.
                ClientPveInstanceInfo instance = GetInstanceInfoById(proInfo.InstanceId);
                if (instance == null)
                {
                    continue;
                }
                // This is checked before Update overwrites IsLock. The first notice never records
                // an unlock, so instances already open at login are not reported. If one notice
                // opens several instances, the last one in the list is kept.
                if (isUpdate && instance.IsLock && !proInfo.IsLock)
                {
                    this._nextUnlockInstanceId = proInfo.InstanceId;
                }
                instance.Update(proInfo);
            }
            // Replaced on every notice; the supplement counts and prices read it.
            this.StrengthSupplementCount = ntf.StrengthSupplementCount;
        }

        #endregion

        #region Requests

        /// <summary>
        /// Each of these events receives the server's ack as it arrived; no PVE state is changed
        /// when they are raised.
        /// </summary>
        public event Action<PveBattleStartAck> EventOnPveBattleStartAck;
        public event Action<PveBattleEndAck> EventOnPveBattleEndAck;
        public event Action<InstanceSweepAck> EventOnInstanceSweepAck;
        public event Action<InstanceChallengeRefreshAck> EventOnInstanceChallengeRefreshAck;
        public event Action<StrengthEnergySupplementAck> EventOnStrengthEnergySupplementAck;
        public event Action<ItemUseAck> EventOnItemUseAck;
        public event Action<PveInstanceStarBonusAck> EventOnPveInstanceStarBonusAck;

        /// <summary>
        /// The ack is raised through EventOnPveBattleStartAck.
        /// </summary>
        public void OnPveBattleStartReq(int instanceId, int difficulty, int levelId, bool isAdventure)
        {
            Send(new PveBattleStartReq { InstanceId = instanceId, Difficulty = difficulty, LevelId = levelId, IsAdventure = isAdventure });
        }

        /// <summary>
        /// The ack is raised through EventOnPveBattleEndAck.
        /// </summary>
        public void OnPveBattleEndReq(ProPveBattleSimCtx simCtx)
        {
            Send(new PveBattleEndReq { SimCtx = simCtx });
        }

        public void OnInstanceSweepReq(int instanceId, InstanceDifficultType difficulty, int levelId, int count)
        {
            // Sends the difficulty as its int enum value.
            Send(new InstanceSweepReq { InstanceId = instanceId, Difficulty = (int)difficulty, LevelId = levelId, Count = count });
        }

        public void OnInstanceChallengeRefreshReq(int instanceId, uint difficulty, int levelId)
        {
            Send(new InstanceChallengeRefreshReq { InstanceId = instanceId, Difficulty = difficulty, LevelId = levelId });
        }

        /// <summary>
        /// Both flags are sent exactly as passed.
        /// </summary>
        public void OnStrengthEnergySupplementReq(bool isStrength, bool isEnergy)
        {
            Send(new StrengthEnergySupplementReq { IsStrength = isStrength, IsEnergy = isEnergy });
        }

        public void OnItemUseReq(int itemId, int count)
        {
            Send(new ItemUseReq { ItemId = itemId, Count = count });
        }

        public void OnPveInstanceStarBonusReq(int instanceId, InstanceDifficultType difficulty, int boxIndex)
        {
            Send(new PveInstanceStarBonusReq { InstanceId = instanceId, Difficulty = (int)difficulty, BoxIndex = boxIndex });
        }

        #endregion

        #region Adventure

        /// <summary>
        /// Updated in place by each AdventrueInfoNtf.
        /// </summary>
        public ClientAdventrueContext clientAdventrueInfo = new ClientAdventrueContext();

        /// <summary>
        /// The six int events carry only the ack's Result code.
        /// </summary>
        public event Action<int> EventOnAdventrueInfoAck;
        public event Action<int> EventOnAdventureRoadListAck;
        public event Action<int> EventOnAdventureRoadChoooseAck;
        public event Action<int> EventOnAdventureGetRewardAck;
        public event Action<int> EventOnAdventureHonourExchangeAck;
        public event Action<int> EventOnAdventureRefreshAck;
        public event Action<AdventureBonusBoxAck> EventOnAdventureBonusBoxAck;

        public void OnAdventrueInfoReq()
        {
            Send(new AdventrueInfoReq());
        }

        public void OnAdventureRoadListReq()
        {
            Send(new AdventureRoadListReq());
        }

        public void OnAdventureRoadChoooseReq(int index)
        {
            Send(new AdventureRoadChoooseReq { Index = index });
        }

        public void OnAdventureGetRewardReq()
        {
            Send(new AdventureGetRewardReq());
        }

        public void OnAdventureHonourExchangeReq(int index)
        {
            Send(new AdventureHonourExchangeReq { Index = index });
        }

        public void OnAdventureRefreshReq()
        {
            Send(new AdventureRefreshReq());
        }

        public void OnAdventureBonusBoxReq(int level)
        {
            // The ack is raised whole through EventOnAdventureBonusBoxAck.
            Send(new AdventureBonusBoxReq { Level = level });
        }

        #endregion
    }
}
