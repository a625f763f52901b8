// Stand-in for the game server: the main scene's requests (time reward, daily tasks, sign-in, rename, user guide, the screens' info) and its login pushes.
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    public static class MainSceneHandlers
    {
        public const int ResultIllegalName = -1;
        public const int ResultNameInUse = -2;
        public const int ResultNoRenameItem = -3;
        public const int ResultNameTooLong = -4;
        public const int MaxNameLength = 12;

        /// <summary>
        /// A time reward gives this much game money per player level.
        /// </summary>
        public const int TimeRewardMoneyPerLevel = 100;

        public static void Register(Server server)
        {
            server.Handle<TimeRewardReq>(OnTimeRewardReq);
            server.Handle<DailyTaskSingleRewardReq>(OnDailyTaskSingleRewardReq);
            server.Handle<PlayerSignInfoReq>((session, req) => session.Send(MakeSignInfo(session.Server.Player)));
            server.Handle<PlayerNameChangeReq>(OnPlayerNameChangeReq);
            server.Handle<UserGuideReq>(OnUserGuideReq);
            server.Handle<MailBriefInfoListReq>((session, req) => session.Send(new MailBriefInfoListAck()));
            server.Handle<GameActivityInfoReq>((session, req) => session.Send(new GameActivityInfoAck()));
            server.Handle<MallInfoReq>((session, req) => session.Send(new MallInfoAck()));
            server.Handle<ActiveInstanceReq>((session, req) => session.Send(new ActiveInstanceAck()));
            server.Handle<JuxianzhuangActiveInfoReq>((session, req) => session.Send(new JuxianzhuangActiveInfoAck()));
            server.Handle<ArenaInfoReq>(OnArenaInfoReq);
        }

        /// <summary>
        /// The main scene's state at login: strength and energy grown since, the day's tasks, time
        /// rewards, sign-in, announcements, fight power and red dots, the dao chang and the clock.
        /// </summary>
        public static void SendPlayerMainSceneInfo(Session session)
        {
            Player player = session.Server.Player;
            player.UsedNames.Add(player.Name);
            if (Recover(session.Server.Data, player, DateTime.Now))
            {
                session.Send(player.ToInfoNtf());
            }
            session.Send(MakeDailyTaskInfo(session.Server.Data, player));
            session.Send(new TimeRewardNumberNtf { Number = player.TimeRewardCount });
            session.Send(MakeSignInfo(player));
            List<ConfSystemAnnouncement> announcements = session.Server.Data.LoadTable<int, ConfSystemAnnouncement>("SystemAnnouncement.json").Values.ToList();
            PlayerAnnouncementNtf tickerNtf = new PlayerAnnouncementNtf();
            tickerNtf.AnnouncementList.AddRange(announcements.Where(a => a.Type == AnnouncementType.ServerPush).Select(a => a.Content));
            session.Send(tickerNtf);
            LoginAnnouncementNtf loginNtf = new LoginAnnouncementNtf();
            loginNtf.AnnouncementList.AddRange(announcements.Where(a => a.Type == AnnouncementType.GameEvent).Select(a => new ProLoginAnnouncementInfo { Title = string.Empty, Content = a.Content }));
            session.Send(loginNtf);
            session.Send(MakeMainSceneInfo(session.Server.Data, player));
            session.Send(DaoChangHandlers.MakeInfo(session));
            session.Send(new ServerTimeNtf { ServerTime = DateTime.Now.Ticks, StrengthRecoverTime = player.StrengthRecoverTime.Ticks, EnergyRecoverTime = player.EnergyRecoverTime.Ticks });
        }

        /// <summary>
        /// Counts progress on a daily task of the player's (e.g. a level won) and pushes the tasks.
        /// </summary>
        public static void OnDailyTaskProgress(Session session, DailyTaskType type, int count)
        {
            Player player = session.Server.Player;
            ProDailyTaskInfo task = GetDailyTasks(session.Server.Data, player).Find(t => t.Type == (int)type);
            if (task != null)
            {
                task.CurrentNum += count;
                session.Send(MakeDailyTaskInfo(session.Server.Data, player));
            }
        }

        /// <summary>
        /// One waiting reward: game money by the player's level; -1 when none waits. The client counts
        /// the reward off itself, so no TimeRewardNumberNtf goes with it.
        /// </summary>
        private static void OnTimeRewardReq(Session session, TimeRewardReq req)
        {
            Player player = session.Server.Player;
            TimeRewardAck ack = new TimeRewardAck();
            if (player.TimeRewardCount <= 0)
            {
                ack.Result = -1;
                session.Send(ack);
                return;
            }
            player.TimeRewardCount--;
            ProDropItemInfo money = new ProDropItemInfo { Type = (int)ItemType.GameMoney, Num = player.Level * TimeRewardMoneyPerLevel };
            player.AddItem(ItemType.GameMoney, 0, money.Num);
            ack.ItemList.Add(money);
            session.Send(player.ToInfoNtf());
            session.Send(ack);
        }

        /// <summary>
        /// The reward of a finished task whose reward is not taken: -1 for a task not finished, -2 for
        /// a reward already taken.
        /// </summary>
        private static void OnDailyTaskSingleRewardReq(Session session, DailyTaskSingleRewardReq req)
        {
            Player player = session.Server.Player;
            DailyTaskSingleRewardAck ack = new DailyTaskSingleRewardAck();
            ProDailyTaskInfo task = GetDailyTasks(session.Server.Data, player).Find(t => t.Type == req.TaskType);
            ConfDailyTaskInfo conf;
            session.Server.Data.LoadTable<int, ConfDailyTaskInfo>("DailyTaskInfo.json").TryGetValue(req.TaskType, out conf);
            if (task == null || conf == null || task.CurrentNum < conf.AchieveNum)
            {
                ack.Result = -1;
            }
            else if (task.RewardTaken)
            {
                ack.Result = -2;
            }
            else
            {
                task.RewardTaken = true;
                foreach (DailyTaskInfoReward reward in conf.Reward)
                {
                    player.AddItem(reward.Type, reward.Id, (int)reward.Num);
                    ack.DropItem.Add(new ProDropItemInfo { Type = (int)reward.Type, Id = reward.Id, Num = (int)reward.Num });
                }
                session.Send(player.ToInfoNtf());
                session.Send(player.ToItemListNtf());
                session.Send(MakeDailyTaskInfo(session.Server.Data, player));
            }
            session.Send(ack);
        }

        /// <summary>
        /// Checks in the client's order: illegal characters, length, a name had before, the rename
        /// item (spent when NeedItem).
        /// </summary>
        private static void OnPlayerNameChangeReq(Session session, PlayerNameChangeReq req)
        {
            Player player = session.Server.Player;
            PlayerNameChangeAck ack = new PlayerNameChangeAck { NewName = player.Name };
            int itemId = session.Server.Data.GetConst(ConfigableConstId.NameChangeItemId);
            string name = req.NewName ?? string.Empty;
            if (name.Length == 0 || !PveHandlers.Loader(session).NameCharacterValidCheck(name))
            {
                ack.Result = ResultIllegalName;
            }
            else if (name.Length > MaxNameLength)
            {
                ack.Result = ResultNameTooLong;
            }
            else if (player.UsedNames.Contains(name))
            {
                ack.Result = ResultNameInUse;
            }
            else if (req.NeedItem && player.GetItemCount(itemId) == 0)
            {
                ack.Result = ResultNoRenameItem;
            }
            else
            {
                if (req.NeedItem)
                {
                    player.Items[itemId]--;
                    session.Send(player.ToItemListNtf());
                }
                player.Name = name;
                player.UsedNames.Add(name);
                ack.NewName = name;
                session.Send(player.ToInfoNtf());
            }
            session.Send(ack);
        }

        /// <summary>
        /// Guide steps only go forward; -1 for a step not past the player's.
        /// </summary>
        private static void OnUserGuideReq(Session session, UserGuideReq req)
        {
            Player player = session.Server.Player;
            UserGuideAck ack = new UserGuideAck { Result = req.Step > player.UserGuideStep ? 0 : -1 };
            if (ack.Result == 0)
            {
                player.UserGuideStep = req.Step;
            }
            ack.Step = player.UserGuideStep;
            session.Send(ack);
        }

        private static void OnArenaInfoReq(Session session, ArenaInfoReq req)
        {
            ConfConfigableConst challengeMax;
            session.Server.Data.LoadTable<ConfigableConstId, ConfConfigableConst>("ConfigableConst.json").TryGetValue(ConfigableConstId.ArenaChallengeNumMax, out challengeMax);
            session.Send(new ArenaInfoAck { ChallengeCount = challengeMax == null ? 0 : challengeMax.Value });
        }

        /// <summary>
        /// The day's tasks, made anew (from the table rows the player's level reaches) on a new day.
        /// </summary>
        private static List<ProDailyTaskInfo> GetDailyTasks(ServerData data, Player player)
        {
            if (player.DailyTasks == null || player.DailyTaskDay != DateTime.Today)
            {
                player.DailyTaskDay = DateTime.Today;
                player.DailyTaskBonusBoxTaken.Clear();
                player.DailyTasks = data.LoadTable<int, ConfDailyTaskInfo>("DailyTaskInfo.json").Values
                    .Where(conf => conf.NeedLevel <= player.Level)
                    .Select(conf => new ProDailyTaskInfo { Type = conf.Type }).ToList();
            }
            return player.DailyTasks;
        }

        private static DailyTaskInfoAck MakeDailyTaskInfo(ServerData data, Player player)
        {
            DailyTaskInfoAck ack = new DailyTaskInfoAck();
            ack.TaskList.AddRange(GetDailyTasks(data, player));
            ack.BonusBoxTakenList.AddRange(player.DailyTaskBonusBoxTaken);
            return ack;
        }

        private static PlayerSignInfoAck MakeSignInfo(Player player)
        {
            return new PlayerSignInfoAck { SignedDays = player.SignedDays, TodaySigned = player.LastSignInDay == DateTime.Today };
        }

        /// <summary>
        /// Fight power: the team cards' attack, defence and a tenth of their HP, summed. Red dots: the
        /// formation one while a team slot is free and a card is out of the team; the dao chang one
        /// while its application is open and the player has not applied. Sent at login and after each
        /// request of the Cards area, which may change the team.
        /// </summary>
        public static PlayerMainSceneInfoNtf MakeMainSceneInfo(ServerData data, Player player)
        {
            Dictionary<int, ConfCardInfo> cards = data.LoadTable<int, ConfCardInfo>("CardInfo.json");
            List<ProCardInfo> team = player.GetTeamCards();
            PlayerMainSceneInfoNtf ntf = new PlayerMainSceneInfoNtf { IsNextRechargeFirstRecharge = true };
            ntf.FightPower = team.Sum(card => cards[card.CardId].InitPropertiesAttack + cards[card.CardId].InitPropertiesDefend + cards[card.CardId].InitPropertiesHP / 10);
            if (team.Count < ConstDefine.BattleTeamFightingCount && team.Count < player.Cards.Count)
            {
                ntf.NewTagList.Add("MainSceneFormationButton");
            }
            if (player.DaoChangState == DaoChangActivityState.Application && !player.DaoChangApplied)
            {
                ntf.NewTagList.Add("MainSceneDaoChangButton");
            }
            return ntf;
        }

        /// <summary>
        /// Grows strength by one every StrengthRecoverthPeriod hours and energy by one every
        /// EnergyRecoverthPeriod minutes since they last grew, up to their maximum; true when either grew.
        /// </summary>
        private static bool Recover(ServerData data, Player player, DateTime now)
        {
            int strength = player.Strength;
            int energy = player.Energy;
            player.Strength = Recover(player.Strength, player.StrengthMax, ref player.StrengthRecoverTime, TimeSpan.FromHours(data.GetConst(ConfigableConstId.StrengthRecoverthPeriod)), now);
            player.Energy = Recover(player.Energy, player.EnergyMax, ref player.EnergyRecoverTime, TimeSpan.FromMinutes(data.GetConst(ConfigableConstId.EnergyRecoverthPeriod)), now);
            return strength != player.Strength || energy != player.Energy;
        }

        private static int Recover(int value, int max, ref DateTime recoverTime, TimeSpan period, DateTime now)
        {
            if (value >= max)
            {
                recoverTime = now;
                return value;
            }
            int grown = (int)Math.Min(max - value, (now - recoverTime).Ticks / period.Ticks);
            recoverTime += new TimeSpan(period.Ticks * grown);
            return value + grown;
        }
    }
}
