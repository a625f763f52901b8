// Stand-in for the game server: PVE instances and levels, level battles (replayed), sweeps, strength and item use, star boxes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quaterex.ProjectM;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    /// <summary>
    /// The player's PVE state, made from the design tables at first use: the instance that needs
    /// no other is open with its first Easy level. Winning a level opens the next one; the last
    /// level of a difficulty opens the next difficulty, and the last Easy level opens the
    /// instances that name this one as their UnlockInstanceId.
    /// </summary>
    public static class PveHandlers
    {
        public const int ResultLocked = -1;
        public const int ResultStrength = -2;
        public const int ResultCount = -3;

        public class PveState
        {
            public readonly Dictionary<int, ProPveInstanceInfo> Instances = new Dictionary<int, ProPveInstanceInfo>();
            public int StrengthSupplementCount;
            public PveBattleStartReq Battle;
            public int BattleSeed;
            public ProAdventrueInfo Adventure;
        }

        internal static readonly Random Rand = new Random();

        public static void Register(Server server)
        {
            server.Handle<PveBattleStartReq>(OnPveBattleStartReq);
            server.Handle<PveBattleEndReq>(OnPveBattleEndReq);
            server.Handle<InstanceSweepReq>(OnInstanceSweepReq);
            server.Handle<InstanceChallengeRefreshReq>(OnInstanceChallengeRefreshReq);
            server.Handle<StrengthEnergySupplementReq>(OnStrengthEnergySupplementReq);
            server.Handle<ItemUseReq>(OnItemUseReq);
            server.Handle<PveInstanceStarBonusReq>(OnPveInstanceStarBonusReq);
            AdventureHandlers.Register(server);
        }

        /// <summary>
        /// The battle replay and these handlers read the tables through the client's loader. A
        /// server on its own sets it up from the shipped data (the patch folder is not read for it).
        /// </summary>
        internal static ClientConfigDataLoader Loader(Session session)
        {
            return Loader(session.Server);
        }

        internal static ClientConfigDataLoader Loader(Server server)
        {
            if (LogicDataHelper.ConfigDataLoader == null)
            {
                string processDataPath = server.Data.GetFilePath(ServerData.ConfigDataDir + "ProcessData.json");
                // The path, cut back to the folder above ConfigDataDir, is written into
                // UnityEngine.Application.streamingAssetsPath; this stub lets that property be
                // assigned, unlike Unity, where it has only a getter and this line would not
                // compile.
                UnityEngine.Application.streamingAssetsPath = processDataPath.Substring(0, processDataPath.Length - (ServerData.ConfigDataDir + "ProcessData.json").Length);
                LogicDataHelper.ConfigDataLoader = new ClientConfigDataLoader(PlayerContext.ConfigDataPath);
                BattleSimulaterManager.ProcessDataLoader = new ClientProcessDataLoader(File.ReadAllText(processDataPath));
            }
            return (ClientConfigDataLoader)LogicDataHelper.ConfigDataLoader;
        }

        public static PveState GetState(Session session)
        {
            return GetState(session.Server);
        }

        /// <summary>
        /// The state of the server's player (made at the first login, or before it by a test).
        /// </summary>
        public static PveState GetState(Server server)
        {
            PveState state = server.Player.PveState;
            if (state == null)
            {
                state = new PveState();
                ClientConfigDataLoader loader = Loader(server);
                foreach (ConfPveInstanceInfo conf in loader.GetPveInstanceInfoMap().Select(pair => pair.Value))
                {
                    ProPveInstanceInfo info = new ProPveInstanceInfo { InstanceId = conf.InstanceId, IsLock = true };
                    foreach (int levelListId in conf.InstanceDifficultList)
                    {
                        ConfPveLevelListInfo levelList = loader.GetPveLevelListInfo(levelListId);
                        LevelList(info, levelList.Difficulty).AddRange(levelList.SortLevelList.Select(id => new ProPveInstanceLevelInfo { LevelId = id, IsLock = true }));
                    }
                    state.Instances[conf.InstanceId] = info;
                    if (conf.UnlockInstanceId == 0 && conf.UnlockLevel <= server.Player.Level)
                    {
                        Unlock(info);
                    }
                }
                server.Player.PveState = state;
            }
            return state;
        }

        /// <summary>
        /// Sent at login: every instance and today's purchases.
        /// </summary>
        public static void SendPlayerPveInfo(Session session)
        {
            SendPveInfo(session, GetState(session).Instances.Values);
        }

        private static void SendPveInfo(Session session, IEnumerable<ProPveInstanceInfo> instances)
        {
            PlayerPveInfoNtf ntf = new PlayerPveInfoNtf { StrengthSupplementCount = GetState(session).StrengthSupplementCount };
            ntf.InstanceList.AddRange(instances);
            session.Send(ntf);
        }

        private static List<ProPveInstanceLevelInfo> LevelList(ProPveInstanceInfo info, InstanceDifficultType difficulty)
        {
            return difficulty == InstanceDifficultType.Easy ? info.EasyLevelInfo : difficulty == InstanceDifficultType.Hard ? info.HardLevelInfo : info.HellLevelInfo;
        }

        private static void Unlock(ProPveInstanceInfo info)
        {
            info.IsLock = false;
            if (info.EasyLevelInfo.Count > 0)
            {
                info.EasyLevelInfo[0].IsLock = false;
            }
        }

        private static ProPveInstanceLevelInfo FindLevel(Session session, int instanceId, int difficulty, int levelId)
        {
            ProPveInstanceInfo info;
            if (!GetState(session).Instances.TryGetValue(instanceId, out info))
            {
                return null;
            }
            return LevelList(info, (InstanceDifficultType)difficulty).Find(level => level.LevelId == levelId);
        }

        /// <summary>
        /// A level is fought with enough strength for its full cost and an attempt left today; the
        /// adventure's fight only in its BeforeFight state. The seed is kept for the replay.
        /// </summary>
        private static void OnPveBattleStartReq(Session session, PveBattleStartReq req)
        {
            Player player = session.Server.Player;
            PveState state = GetState(session);
            PveBattleStartAck ack = new PveBattleStartAck();
            if (req.IsAdventure)
            {
                ack.Result = AdventureHandlers.GetAdventure(session).State == (int)AdventrueState.BeforeFight ? 0 : ResultLocked;
            }
            else
            {
                ProPveInstanceLevelInfo level = FindLevel(session, req.InstanceId, req.Difficulty, req.LevelId);
                ConfPveLevelInfo conf = Loader(session).GetPveLevelInfo(req.LevelId);
                ack.Result = level == null || level.IsLock ? ResultLocked
                    : player.Strength < conf.StrengthCost ? ResultStrength
                    : level.CompletedCountToday >= conf.MaxChallengeCount ? ResultCount : 0;
            }
            if (ack.Result == 0)
            {
                state.Battle = req;
                state.BattleSeed = ack.RandomSeed = Rand.Next(1, int.MaxValue);
            }
            session.Send(ack);
        }

        /// <summary>
        /// Replays the started battle from its seed, the team and the recorded inputs. When the
        /// replay's result is the record's, a won level takes its full strength cost, counts an
        /// attempt, keeps its best stars (3 less the fallen cards, at least 1), opens what follows
        /// and drops its rewards; a lost one takes StrengthMinCost. An adventure fight moves the run on.
        /// </summary>
        private static void OnPveBattleEndReq(Session session, PveBattleEndReq req)
        {
            Player player = session.Server.Player;
            PveState state = GetState(session);
            PveBattleEndAck ack = new PveBattleEndAck();
            PveBattleStartReq started = state.Battle;
            state.Battle = null;
            if (started == null || req.SimCtx == null)
            {
                ack.Result = ResultLocked;
                session.Send(ack);
                return;
            }
            int levelId = started.IsAdventure ? AdventureHandlers.GetAdventure(session).PveLevelId : started.LevelId;
            int monsterLevel = started.IsAdventure ? AdventureHandlers.GetAdventure(session).PveMonsterLevel : 0;
            List<CardInfo> team = player.GetTeamCards().ConvertAll(card => new CardInfo(card.CardId));
            PveBattle battle = new PveBattle(levelId, monsterLevel, team, state.BattleSeed, null);
            battle.Start();
            foreach (ProPlayerInputCmd cmd in req.SimCtx.PlayerInput)
            {
                battle.AddPlayerInput(PlayerInputCmd.FromProto(cmd));
            }
            while (!battle.IsEnd)
            {
                battle.Tick();
            }
            if (battle.Result != req.SimCtx.Result)
            {
                ack.Result = ResultLocked;
                session.Send(ack);
                return;
            }
            ack.BattleResult = battle.Result;
            bool win = battle.Result == PveBattle.ResultWin;
            ack.StarNum = win ? Math.Max(1, 3 - battle.SimCtx.FallenFriendCount) : 0;
            if (started.IsAdventure)
            {
                AdventureHandlers.OnFightEnd(session, win, ack.StarNum);
            }
            else
            {
                ConfPveLevelInfo conf = Loader(session).GetPveLevelInfo(levelId);
                player.Strength -= (int)(win ? conf.StrengthCost : conf.StrengthMinCost);
                if (win)
                {
                    ProPveInstanceLevelInfo level = FindLevel(session, started.InstanceId, started.Difficulty, levelId);
                    level.CompletedCountToday++;
                    MainSceneHandlers.OnDailyTaskProgress(session, DailyTaskType.PVEInstance, 1);
                    level.StarNum = Math.Max(level.StarNum, (uint)ack.StarNum);
                    if (!level.IsCompleted)
                    {
                        level.IsCompleted = true;
                        OpenAfter(session, started.InstanceId, (InstanceDifficultType)started.Difficulty, levelId);
                    }
                    ack.DropInfo = Drop(session, conf);
                }
                session.Send(player.ToInfoNtf());
                session.Send(player.ToItemListNtf());
                SendPveInfo(session, GetState(session).Instances.Values);
            }
            session.Send(ack);
        }

        private static void OpenAfter(Session session, int instanceId, InstanceDifficultType difficulty, int levelId)
        {
            PveState state = GetState(session);
            ProPveInstanceInfo info = state.Instances[instanceId];
            List<ProPveInstanceLevelInfo> levels = LevelList(info, difficulty);
            int index = levels.FindIndex(level => level.LevelId == levelId);
            if (index + 1 < levels.Count)
            {
                levels[index + 1].IsLock = false;
                return;
            }
            if (difficulty != InstanceDifficultType.Hell && LevelList(info, difficulty + 1).Count > 0)
            {
                LevelList(info, difficulty + 1)[0].IsLock = false;
            }
            if (difficulty == InstanceDifficultType.Easy)
            {
                foreach (ConfPveInstanceInfo conf in Loader(session).GetPveInstanceInfoMap().Select(pair => pair.Value))
                {
                    if (conf.UnlockInstanceId == instanceId && conf.UnlockLevel <= session.Server.Player.Level && state.Instances[conf.InstanceId].IsLock)
                    {
                        Unlock(state.Instances[conf.InstanceId]);
                    }
                }
            }
        }

        /// <summary>
        /// One win's rewards, given to the player: the level's money, experience and points, and
        /// between Min and Max items of each drop list, picked by weight.
        /// </summary>
        private static ProFightDropInfo Drop(Session session, ConfPveLevelInfo conf)
        {
            Player player = session.Server.Player;
            ProFightDropInfo drop = new ProFightDropInfo { GameMoney = conf.Money, PlayerExp = conf.Exp, LegacyPoint = conf.LegacyPoint, OrgPlayerLevel = player.Level };
            Pick(drop.ItemDrop, conf.ItemDropList.Select(item => Tuple.Create(item.Type, item.Id, item.Weight)).ToList(), conf.ItemDropMin, conf.ItemDropMax);
            Pick(drop.ItemDrop, conf.BossItemDropList.Select(item => Tuple.Create(item.Type, item.Id, item.Weight)).ToList(), conf.BossItemDropMin, conf.BossItemDropMax);
            foreach (ProDropItemInfo item in drop.ItemDrop)
            {
                player.AddItem((ItemType)item.Type, item.Id, item.Num);
            }
            player.GameMoney += conf.Money;
            player.Exp += conf.Exp;
            ConfPlayerLevelInfo levelInfo;
            while ((levelInfo = Loader(session).GetPlayerLevelInfo(player.Level)) != null && levelInfo.LevelUpExp > 0
                && player.Exp >= levelInfo.LevelUpExp && Loader(session).GetPlayerLevelInfo(player.Level + 1) != null)
            {
                player.Exp -= (int)levelInfo.LevelUpExp;
                player.Level++;
            }
            drop.NewPlayerLevel = player.Level;
            drop.IsPlayerLevelUp = drop.NewPlayerLevel > drop.OrgPlayerLevel;
            return drop;
        }

        private static void Pick(List<ProDropItemInfo> into, List<Tuple<ItemType, int, int>> list, int min, int max)
        {
            int total = list.Sum(item => item.Item3);
            for (int count = total > 0 ? Rand.Next(min, max + 1) : 0; count > 0; count--)
            {
                int roll = Rand.Next(total);
                Tuple<ItemType, int, int> item = list.First(elem => (roll -= elem.Item3) < 0);
                into.Add(new ProDropItemInfo { Type = (int)item.Item1, Id = item.Item2, Num = 1 });
            }
        }

        /// <summary>
        /// Only a completed level, with Count attempts left today and strength for Count runs.
        /// </summary>
        private static void OnInstanceSweepReq(Session session, InstanceSweepReq req)
        {
            Player player = session.Server.Player;
            InstanceSweepAck ack = new InstanceSweepAck();
            ProPveInstanceLevelInfo level = FindLevel(session, req.InstanceId, req.Difficulty, req.LevelId);
            ConfPveLevelInfo conf = Loader(session).GetPveLevelInfo(req.LevelId);
            ack.Result = level == null || !level.IsCompleted || req.Count <= 0 ? ResultLocked
                : player.Strength < conf.StrengthCost * req.Count ? ResultStrength
                : level.CompletedCountToday + req.Count > conf.MaxChallengeCount ? ResultCount : 0;
            if (ack.Result == 0)
            {
                for (int i = 0; i < req.Count; i++)
                {
                    ack.DropInfo.Add(Drop(session, conf));
                }
                player.Strength -= (int)conf.StrengthCost * req.Count;
                level.CompletedCountToday += (uint)req.Count;
                session.Send(player.ToInfoNtf());
                session.Send(player.ToItemListNtf());
                SendPveInfo(session, new[] { GetState(session).Instances[req.InstanceId] });
            }
            session.Send(ack);
        }

        /// <summary>
        /// The VIP row gives the refills a day and their prices; a refill clears today's count.
        /// </summary>
        private static void OnInstanceChallengeRefreshReq(Session session, InstanceChallengeRefreshReq req)
        {
            Player player = session.Server.Player;
            InstanceChallengeRefreshAck ack = new InstanceChallengeRefreshAck();
            ProPveInstanceLevelInfo level = FindLevel(session, req.InstanceId, (int)req.Difficulty, req.LevelId);
            ConfVIPPrivilege vip = Loader(session).GetVIPPrivilege(player.VIPLevel);
            int cost = level == null ? 0 : vip.InstanceChallengeRefreshCost[Math.Min((int)level.RefreshCountToday, vip.InstanceChallengeRefreshCost.Count - 1)];
            ack.Result = level == null || level.RefreshCountToday >= vip.InstanceChallengeRefreshCount ? -1 : player.GoldMoney < cost ? -2 : 0;
            if (ack.Result == 0)
            {
                player.GoldMoney -= cost;
                level.RefreshCountToday++;
                level.CompletedCountToday = 0;
                session.Send(player.ToInfoNtf());
                SendPveInfo(session, new[] { GetState(session).Instances[req.InstanceId] });
            }
            session.Send(ack);
        }

        /// <summary>
        /// Strength only: StrengthSupplementNum for the price of the next purchase, as many a day as
        /// the VIP row allows.
        /// </summary>
        private static void OnStrengthEnergySupplementReq(Session session, StrengthEnergySupplementReq req)
        {
            Player player = session.Server.Player;
            PveState state = GetState(session);
            ClientConfigDataLoader loader = Loader(session);
            StrengthEnergySupplementAck ack = new StrengthEnergySupplementAck();
            ConfStrengthEnergySupplement supplement = loader.GetStrengthEnergySupplement(state.StrengthSupplementCount + 1)
                ?? loader.GetStrengthEnergySupplement(state.StrengthSupplementCount);
            ack.Result = !req.IsStrength || supplement == null || state.StrengthSupplementCount >= loader.GetVIPPrivilege(player.VIPLevel).StrengthSupplementCount ? -1
                : player.GoldMoney < supplement.StrengthSupplementCost ? -2 : 0;
            if (ack.Result == 0)
            {
                player.GoldMoney -= supplement.StrengthSupplementCost;
                player.Strength += loader.GetConfigableConst(ConfigableConstId.StrengthSupplementNum).Value;
                state.StrengthSupplementCount++;
                session.Send(player.ToInfoNtf());
                SendPveInfo(session, new ProPveInstanceInfo[0]);
            }
            session.Send(ack);
        }

        /// <summary>
        /// A strength or energy item adds StrengthSupplementNum / EnergySupplementNum each; a static
        /// box gives its contents. Other items have no use here.
        /// </summary>
        private static void OnItemUseReq(Session session, ItemUseReq req)
        {
            Player player = session.Server.Player;
            ClientConfigDataLoader loader = Loader(session);
            ItemUseAck ack = new ItemUseAck();
            uint owned;
            player.Items.TryGetValue(req.ItemId, out owned);
            ConfItem item = loader.GetItemInfo(req.ItemId);
            if (req.Count <= 0 || owned < req.Count || item == null)
            {
                ack.Result = -1;
            }
            else if (item.UseFunId == ItemUseFunctionType.StrengthAdd)
            {
                player.Strength += loader.GetConfigableConst(ConfigableConstId.StrengthSupplementNum).Value * req.Count;
            }
            else if (item.UseFunId == ItemUseFunctionType.EnergyAdd)
            {
                player.Energy += loader.GetConfigableConst(ConfigableConstId.EnergySupplementNum).Value * req.Count;
            }
            else if (item.UseFunId == ItemUseFunctionType.StaticBox)
            {
                for (int i = 0; i < req.Count; i++)
                {
                    GiveStaticBox(session, item.UseParam, ack.ItemList);
                }
            }
            else
            {
                ack.Result = -2;
            }
            if (ack.Result == 0)
            {
                player.Items[req.ItemId] = owned - (uint)req.Count;
                session.Send(player.ToInfoNtf());
                session.Send(player.ToItemListNtf());
            }
            session.Send(ack);
        }

        internal static void GiveStaticBox(Session session, int staticBoxId, List<ProDropItemInfo> into)
        {
            foreach (StaticBoxContent content in Loader(session).GetStaticBoxInfo(staticBoxId).Content)
            {
                session.Server.Player.AddItem(content.Type, content.Id, (int)content.Num);
                into.Add(new ProDropItemInfo { Type = (int)content.Type, Id = content.Id, Num = (int)content.Num });
            }
        }

        /// <summary>
        /// The box at BoxIndex of the difficulty's rewards, once its stars are reached: the box
        /// item's static box.
        /// </summary>
        private static void OnPveInstanceStarBonusReq(Session session, PveInstanceStarBonusReq req)
        {
            Player player = session.Server.Player;
            ClientConfigDataLoader loader = Loader(session);
            PveInstanceStarBonusAck ack = new PveInstanceStarBonusAck();
            ProPveInstanceInfo info;
            GetState(session).Instances.TryGetValue(req.InstanceId, out info);
            ConfPveLevelListInfo levelList = info == null ? null : loader.GetPveInstanceInfo(req.InstanceId).InstanceDifficultList
                .Select(id => loader.GetPveLevelListInfo(id)).FirstOrDefault(list => (int)list.Difficulty == req.Difficulty);
            if (levelList == null || req.BoxIndex < 0 || req.BoxIndex >= levelList.Reward.Count)
            {
                ack.Result = -1;
                session.Send(ack);
                return;
            }
            InstanceDifficultType difficulty = (InstanceDifficultType)req.Difficulty;
            uint taken = difficulty == InstanceDifficultType.Easy ? info.EasyLevelStarBonusTaken : difficulty == InstanceDifficultType.Hard ? info.HardLevelStarBonusTaken : info.HellLevelStarBonusTaken;
            long stars = LevelList(info, difficulty).Sum(level => level.StarNum);
            ack.Result = stars < levelList.Reward[req.BoxIndex].StarNum ? -1 : (taken & (1u << req.BoxIndex)) != 0 ? -2 : 0;
            if (ack.Result == 0)
            {
                taken |= 1u << req.BoxIndex;
                if (difficulty == InstanceDifficultType.Easy)
                {
                    info.EasyLevelStarBonusTaken = taken;
                }
                else if (difficulty == InstanceDifficultType.Hard)
                {
                    info.HardLevelStarBonusTaken = taken;
                }
                else
                {
                    info.HellLevelStarBonusTaken = taken;
                }
                GiveStaticBox(session, loader.GetItemInfo(levelList.Reward[req.BoxIndex].ItemId).UseParam, ack.ItemList);
                session.Send(player.ToInfoNtf());
                session.Send(player.ToItemListNtf());
                SendPveInfo(session, new[] { info });
            }
            session.Send(ack);
        }
    }
}
