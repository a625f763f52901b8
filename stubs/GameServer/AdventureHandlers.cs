// Stand-in for the game server: the adventure run (roads, events, its fights, honour buffs, way point boxes).
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    /// <summary>
    /// The run walks the way points of the adventure level table, one a road. A road leads to an
    /// event of the event table: a fight (the battle of the first instance's first level, its
    /// monsters at the player's level plus the fight's difficulty), a box of game money, or an event that only
    /// shows its text (the buffs, double honour) or moves the run one more point on or back. A
    /// won fight gives honour (FightHonour a star); honour buys the buffs offered at special way
    /// points (rows with content), whose boxes are claimed apart. A lost fight costs a reborn; with
    /// none left, or at the last way point, the run ends, counting for the daily adventure task, and
    /// may be refreshed.
    /// </summary>
    public static class AdventureHandlers
    {
        public const int FightHonourPerDifficulty = 10;
        public const int BoxMoney = 100;
        public const int RoadCount = 3;
        public const int HonourBufOfferCount = 3;

        public static void Register(Server server)
        {
            server.Handle<AdventrueInfoReq>((session, req) => Answer(session, new AdventrueInfoAck()));
            server.Handle<AdventureRoadListReq>(OnRoadListReq);
            server.Handle<AdventureRoadChoooseReq>(OnRoadChoooseReq);
            server.Handle<AdventureGetRewardReq>(OnGetRewardReq);
            server.Handle<AdventureHonourExchangeReq>(OnHonourExchangeReq);
            server.Handle<AdventureRefreshReq>(OnRefreshReq);
            server.Handle<AdventureBonusBoxReq>(OnBonusBoxReq);
        }

        public static ProAdventrueInfo GetAdventure(Session session)
        {
            return GetAdventure(session.Server);
        }

        public static ProAdventrueInfo GetAdventure(Server server)
        {
            PveHandlers.PveState state = PveHandlers.GetState(server);
            if (state.Adventure == null)
            {
                state.Adventure = new ProAdventrueInfo();
                Reset(server, state.Adventure);
                state.Adventure.RefreshCountLeftNum = server.Data.GetConst(ConfigableConstId.AdventureRefreshNumMax);
            }
            return state.Adventure;
        }

        private static void Reset(Server server, ProAdventrueInfo info)
        {
            info.State = (int)AdventrueState.None;
            info.CurrentLevel = 0;
            info.Honour = 0;
            info.RebornCountLeftNum = server.Data.GetConst(ConfigableConstId.AdventureRebornNumMax);
            info.HonourBufList.Clear();
            info.BonusTaken.Clear();
            ClearEvent(info);
        }

        private static void ClearEvent(ProAdventrueInfo info)
        {
            info.CurrentEvent = 0;
            info.FightStar = info.FightHonour = info.RewardHonour = 0;
            info.RoadEventList.Clear();
            info.HonourExchangeBufList.Clear();
            info.RewardItemList.Clear();
        }

        /// <summary>
        /// Every ack goes after the run's new state.
        /// </summary>
        private static void Answer(Session session, object ack)
        {
            session.Send(new AdventrueInfoNtf { Info = GetAdventure(session) });
            session.Send(ack);
        }

        /// <summary>
        /// New roads; the last event and what it gave stay to be shown.
        /// </summary>
        private static void ChooseRoad(Session session, ProAdventrueInfo info)
        {
            info.RoadEventList.Clear();
            info.HonourExchangeBufList.Clear();
            info.State = (int)AdventrueState.ChooseRoad;
            List<int> events = Enumerable.Range((int)AdventrueEventType.CopperBox, (int)AdventrueEventType.MoveBackward)
                .Where(type => PveHandlers.Loader(session).GetAdventrueEventInfo(type) != null).ToList();
            for (int i = 0; i < RoadCount && events.Count > 0; i++)
            {
                info.RoadEventList.Add(events[PveHandlers.Rand.Next(events.Count)]);
            }
        }

        private static void OnRoadListReq(Session session, AdventureRoadListReq req)
        {
            ProAdventrueInfo info = GetAdventure(session);
            AdventureRoadListAck ack = new AdventureRoadListAck();
            if (info.State == (int)AdventrueState.FightFail && info.RebornCountLeftNum > 0)
            {
                info.RebornCountLeftNum--;
                ChooseRoad(session, info);
            }
            else if (info.State == (int)AdventrueState.None)
            {
                ChooseRoad(session, info);
            }
            else
            {
                ack.Result = info.State == (int)AdventrueState.FightFail ? -2 : -1;
            }
            Answer(session, ack);
        }

        private static void OnRoadChoooseReq(Session session, AdventureRoadChoooseReq req)
        {
            ProAdventrueInfo info = GetAdventure(session);
            AdventureRoadChoooseAck ack = new AdventureRoadChoooseAck();
            if (info.State != (int)AdventrueState.ChooseRoad || req.Index < 0 || req.Index >= info.RoadEventList.Count)
            {
                ack.Result = -1;
                Answer(session, ack);
                return;
            }
            AdventrueEventType type = (AdventrueEventType)info.RoadEventList[req.Index];
            ClearEvent(info);
            info.CurrentEvent = (int)type;
            info.CurrentLevel = Step(session, info.CurrentLevel, 1);
            info.State = (int)AdventrueState.GetReward;
            switch (type)
            {
                case AdventrueEventType.Fight:
                    info.State = (int)AdventrueState.BeforeFight;
                    info.PveDifficulty = PveHandlers.Rand.Next(3);
                    info.PveLevelId = FirstLevelId(session);
                    info.PveMonsterLevel = session.Server.Player.Level + info.PveDifficulty;
                    info.FightHonour = FightHonourPerDifficulty * (info.PveDifficulty + 1);
                    break;
                case AdventrueEventType.CopperBox:
                case AdventrueEventType.SliverBox:
                case AdventrueEventType.GoldenBox:
                    info.RewardItemList.Add(new ProDropItemInfo { Type = (int)ItemType.GameMoney, Num = BoxMoney * (int)type });
                    break;
                case AdventrueEventType.MoveForward:
                    info.CurrentLevel = Step(session, info.CurrentLevel, 1);
                    break;
                case AdventrueEventType.MoveBackward:
                    info.CurrentLevel = Step(session, info.CurrentLevel, -1);
                    break;
            }
            Answer(session, ack);
        }

        /// <summary>
        /// The first level of the first instance's first difficulty, whose battle the fights use.
        /// </summary>
        private static int FirstLevelId(Session session)
        {
            ClientConfigDataLoader loader = PveHandlers.Loader(session);
            ConfPveInstanceInfo first = loader.GetPveInstanceInfoMap().Select(pair => pair.Value).OrderBy(info => info.SortId).First();
            return loader.GetPveLevelListInfo(first.InstanceDifficultList[0]).SortLevelList[0];
        }

        /// <summary>
        /// The way point so many steps on, kept between the first and the last.
        /// </summary>
        private static int Step(Session session, int level, int steps)
        {
            ClientConfigDataLoader loader = PveHandlers.Loader(session);
            int next = System.Math.Max(1, level + steps);
            return loader.GetAdventrueLevelInfo(next) != null ? next : level;
        }

        /// <summary>
        /// Called when the run's fight has been replayed.
        /// </summary>
        public static void OnFightEnd(Session session, bool win, int star)
        {
            ProAdventrueInfo info = GetAdventure(session);
            if (win)
            {
                info.State = (int)AdventrueState.GetReward;
                info.FightStar = star;
                info.RewardHonour = info.FightHonour * star;
            }
            else
            {
                info.State = (int)(info.RebornCountLeftNum > 0 ? AdventrueState.FightFail : AdventrueState.CompleteFail);
            }
            if (info.State == (int)AdventrueState.CompleteFail)
            {
                MainSceneHandlers.OnDailyTaskProgress(session, DailyTaskType.Adventure, 1);
            }
            session.Send(new AdventrueInfoNtf { Info = info });
        }

        /// <summary>
        /// Gives the items and honour, then goes on: the end of the road, a special way point's
        /// honour offer, or the next roads. The event and its items stay for the client to show.
        /// </summary>
        private static void OnGetRewardReq(Session session, AdventureGetRewardReq req)
        {
            ProAdventrueInfo info = GetAdventure(session);
            AdventureGetRewardAck ack = new AdventureGetRewardAck();
            if (info.State != (int)AdventrueState.GetReward)
            {
                ack.Result = -1;
                Answer(session, ack);
                return;
            }
            foreach (ProDropItemInfo item in info.RewardItemList)
            {
                session.Server.Player.AddItem((ItemType)item.Type, item.Id, item.Num);
            }
            info.Honour += info.RewardHonour;
            ClientConfigDataLoader loader = PveHandlers.Loader(session);
            ConfAdventrueLevelInfo point = loader.GetAdventrueLevelInfo(info.CurrentLevel);
            if (loader.GetAdventrueLevelInfo(info.CurrentLevel + 1) == null)
            {
                info.State = (int)AdventrueState.CompleteSuccess;
                MainSceneHandlers.OnDailyTaskProgress(session, DailyTaskType.Adventure, 1);
            }
            else if (point != null && point.Content.Count > 0)
            {
                info.State = (int)AdventrueState.ExchangeHonour;
                for (int id = 1; loader.GetAdventrueHonourBufInfo(id) != null && info.HonourExchangeBufList.Count < HonourBufOfferCount; id++)
                {
                    info.HonourExchangeBufList.Add(id);
                }
            }
            else
            {
                ChooseRoad(session, info);
            }
            session.Send(session.Server.Player.ToInfoNtf());
            Answer(session, ack);
        }

        private static void OnHonourExchangeReq(Session session, AdventureHonourExchangeReq req)
        {
            ProAdventrueInfo info = GetAdventure(session);
            AdventureHonourExchangeAck ack = new AdventureHonourExchangeAck();
            bool skip = req.Index == int.MaxValue;
            if (info.State != (int)AdventrueState.ExchangeHonour || (!skip && (req.Index < 0 || req.Index >= info.HonourExchangeBufList.Count)))
            {
                ack.Result = -1;
            }
            else if (!skip)
            {
                ConfAdventrueHonourBufInfo buf = PveHandlers.Loader(session).GetAdventrueHonourBufInfo(info.HonourExchangeBufList[req.Index]);
                ack.Result = info.Honour < buf.NeedHonour ? -2 : 0;
                if (ack.Result == 0)
                {
                    info.Honour -= buf.NeedHonour;
                    info.HonourBufList.Add(buf.ID);
                }
            }
            if (ack.Result == 0)
            {
                ChooseRoad(session, info);
            }
            Answer(session, ack);
        }

        private static void OnRefreshReq(Session session, AdventureRefreshReq req)
        {
            ProAdventrueInfo info = GetAdventure(session);
            AdventureRefreshAck ack = new AdventureRefreshAck();
            bool boxLeft = Enumerable.Range(1, info.CurrentLevel).Any(level => HasBox(session, level) && !info.BonusTaken.Contains(level));
            ack.Result = boxLeft ? -1 : info.RefreshCountLeftNum <= 0 ? -2 : 0;
            if (ack.Result == 0)
            {
                info.RefreshCountLeftNum--;
                Reset(session.Server, info);
            }
            Answer(session, ack);
        }

        private static bool HasBox(Session session, int level)
        {
            ConfAdventrueLevelInfo point = PveHandlers.Loader(session).GetAdventrueLevelInfo(level);
            return point != null && point.Content.Count > 0;
        }

        private static void OnBonusBoxReq(Session session, AdventureBonusBoxReq req)
        {
            ProAdventrueInfo info = GetAdventure(session);
            AdventureBonusBoxAck ack = new AdventureBonusBoxAck();
            ack.Result = req.Level > info.CurrentLevel || !HasBox(session, req.Level) ? -1 : info.BonusTaken.Contains(req.Level) ? -2 : 0;
            if (ack.Result == 0)
            {
                info.BonusTaken.Add(req.Level);
                foreach (AdventrueLevelInfoContent content in PveHandlers.Loader(session).GetAdventrueLevelInfo(req.Level).Content)
                {
                    session.Server.Player.AddItem(content.Type, content.Id, (int)content.Num);
                    ack.ItemList.Add(new ProDropItemInfo { Type = (int)content.Type, Id = content.Id, Num = (int)content.Num });
                }
                session.Send(session.Server.Player.ToInfoNtf());
                session.Send(session.Server.Player.ToItemListNtf());
            }
            Answer(session, ack);
        }
    }
}
