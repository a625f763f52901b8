// Stand-in for the game server: the SF express (dispatch tasks done by the player's cards), from SFExpressTaskInfo.json.
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    /// <summary>
    /// One express slot: the tasks it offers and the one it runs with its cards.
    /// </summary>
    public class SFExpressSlot
    {
        public readonly List<int> TaskIds = new List<int>();
        public int TaskId;
        public readonly List<ulong> Cards = new List<ulong>();
        public DateTime StartTime;
    }

    /// <summary>
    /// Each slot offers TasksPerSlot tasks of the table. A task runs its Time in minutes with cards
    /// that meet its TaskType; at its end the cards' SF express points (by their sub star) reach
    /// SubStarNeed1 and SubStarNeed2 or not, and give Reward1, 2 or 3: the counts of the
    /// RewardItemList entries. Refreshing draws new tasks for the idle slots: free ones up to
    /// SFExpressFreeRefreshNumMax a day, then ones for SFExpressRefreshGoldMoneyNeed gold up to
    /// the VIP row's SFExpressGoldRefreshMaxNum.
    /// </summary>
    public static class SFExpressHandlers
    {
        public const int SlotCount = 3;
        public const int TasksPerSlot = 3;
        public const int ResultWrongSlot = -1;
        public const int ResultBusy = -2;
        public const int ResultWrongTask = -3;
        public const int ResultWrongCards = -4;
        public const int ResultNotDone = -5;
        public const int ResultNoRefreshLeft = -6;
        public const int ResultGold = -7;

        public static void Register(Server server)
        {
            server.Handle<SFExpressInfoReq>((session, req) =>
            {
                Slots(session);
                session.Send(new SFExpressInfoAck());
            });
            server.Handle<SFExpressTaskListReq>((session, req) => session.Send(new SFExpressTaskListAck { Result = Slot(session, req.InfoIndex) == null ? ResultWrongSlot : 0 }));
            server.Handle<SFExpressTaskSlotStartReq>(OnSlotStartReq);
            server.Handle<SFExpressTaskSlotEndReq>(OnSlotEndReq);
            server.Handle<SFExpressRefreshReq>(OnRefreshReq);
        }

        /// <summary>
        /// The player's slots, their tasks drawn at first use.
        /// </summary>
        public static SFExpressSlot[] Slots(Session session)
        {
            Player player = session.Server.Player;
            if (player.SFExpressSlots == null)
            {
                player.SFExpressSlots = new SFExpressSlot[SlotCount];
                for (int i = 0; i < SlotCount; i++)
                {
                    player.SFExpressSlots[i] = new SFExpressSlot();
                }
                Draw(session);
            }
            return player.SFExpressSlots;
        }

        private static SFExpressSlot Slot(Session session, int index)
        {
            return index >= 0 && index < SlotCount ? Slots(session)[index] : null;
        }

        private static void Draw(Session session)
        {
            List<int> ids = session.Server.Data.LoadTable<int, ConfSFExpressTaskInfo>("SFExpressTaskInfo.json").Keys.ToList();
            foreach (SFExpressSlot slot in session.Server.Player.SFExpressSlots.Where(s => s.TaskId == 0))
            {
                slot.TaskIds.Clear();
                slot.TaskIds.AddRange(ids.OrderBy(id => PveHandlers.Rand.Next()).Take(TasksPerSlot));
            }
        }

        private static void OnSlotStartReq(Session session, SFExpressTaskSlotStartReq req)
        {
            SFExpressSlot slot = Slot(session, req.InfoIndex);
            SFExpressTaskSlotStartAck ack = new SFExpressTaskSlotStartAck();
            if (slot == null)
            {
                ack.Result = ResultWrongSlot;
            }
            else if (slot.TaskId != 0)
            {
                ack.Result = ResultBusy;
            }
            else if (!slot.TaskIds.Contains(req.TaskId))
            {
                ack.Result = ResultWrongTask;
            }
            else if (!CardsFit(session, PveHandlers.Loader(session).GetSFExpressTaskInfo(req.TaskId), req.CardInstanceIdList))
            {
                ack.Result = ResultWrongCards;
            }
            else
            {
                slot.TaskId = req.TaskId;
                slot.Cards.AddRange(req.CardInstanceIdList);
                slot.StartTime = DateTime.Now;
            }
            session.Send(ack);
        }

        /// <summary>
        /// Some cards of the player's, each once and on no other task, that meet the task's type:
        /// every one of TaskParam's profession, none of it, or one of them the card TaskParam.
        /// </summary>
        private static bool CardsFit(Session session, ConfSFExpressTaskInfo task, List<ulong> cardIds)
        {
            ClientConfigDataLoader loader = PveHandlers.Loader(session);
            List<ProCardInfo> cards = cardIds.Distinct().Select(session.Server.Player.FindCard).ToList();
            if (cards.Count == 0 || cards.Count != cardIds.Count || cards.Contains(null) || Slots(session).Any(s => s.Cards.Intersect(cardIds).Any()))
            {
                return false;
            }
            List<ProfessionType> professions = cards.ConvertAll(card => loader.GetCardInfo(card.CardId).ProfessionType);
            switch (task.TaskType)
            {
                case SFExpressTaskType.ProfessionLimit:
                    return professions.All(p => (int)p == task.TaskParam);
                case SFExpressTaskType.ProfessionExclude:
                    return professions.All(p => (int)p != task.TaskParam);
                case SFExpressTaskType.CardLimit:
                    return cards.Exists(card => card.CardId == task.TaskParam);
                default:
                    return true;
            }
        }

        private static void OnSlotEndReq(Session session, SFExpressTaskSlotEndReq req)
        {
            SFExpressSlot slot = Slot(session, req.InfoIndex);
            SFExpressTaskSlotEndAck ack = new SFExpressTaskSlotEndAck();
            ClientConfigDataLoader loader = PveHandlers.Loader(session);
            ConfSFExpressTaskInfo task = slot == null ? null : loader.GetSFExpressTaskInfo(slot.TaskId);
            if (task == null)
            {
                ack.Result = ResultWrongSlot;
            }
            else if (DateTime.Now < slot.StartTime.AddMinutes(task.Time))
            {
                ack.Result = ResultNotDone;
            }
            else
            {
                Player player = session.Server.Player;
                int points = slot.Cards.Sum(id => loader.GetCardSubStartInfo(loader.GetCardInfo(player.FindCard(id).CardId).SubStar).SFExpressPoint);
                List<int> reward = points >= task.SubStarNeed2 ? task.Reward3 : points >= task.SubStarNeed1 ? task.Reward2 : task.Reward1;
                for (int i = 0; i < task.RewardItemList.Count && i < reward.Count; i++)
                {
                    player.AddItem(task.RewardItemList[i].itemType, task.RewardItemList[i].itemId, reward[i]);
                }
                slot.TaskIds.Remove(slot.TaskId);
                slot.TaskId = 0;
                slot.Cards.Clear();
                session.Send(player.ToInfoNtf());
                session.Send(player.ToItemListNtf());
                MainSceneHandlers.OnDailyTaskProgress(session, DailyTaskType.SFExpress, 1);
            }
            session.Send(ack);
        }

        private static void OnRefreshReq(Session session, SFExpressRefreshReq req)
        {
            Player player = session.Server.Player;
            ClientConfigDataLoader loader = PveHandlers.Loader(session);
            SFExpressRefreshAck ack = new SFExpressRefreshAck();
            Slots(session);
            if (player.SFExpressRefreshDay != DateTime.Today)
            {
                player.SFExpressRefreshDay = DateTime.Today;
                player.SFExpressFreeRefreshCount = player.SFExpressGoldRefreshCount = 0;
            }
            int cost = loader.GetConfigableConst(ConfigableConstId.SFExpressRefreshGoldMoneyNeed).Value;
            if (req.IsGoldRefresh ? player.SFExpressGoldRefreshCount >= loader.GetVIPPrivilege(player.VIPLevel).SFExpressGoldRefreshMaxNum
                : player.SFExpressFreeRefreshCount >= loader.GetConfigableConst(ConfigableConstId.SFExpressFreeRefreshNumMax).Value)
            {
                ack.Result = ResultNoRefreshLeft;
            }
            else if (req.IsGoldRefresh && player.GoldMoney < cost)
            {
                ack.Result = ResultGold;
            }
            else
            {
                if (req.IsGoldRefresh)
                {
                    player.SFExpressGoldRefreshCount++;
                    player.GoldMoney -= cost;
                    session.Send(player.ToInfoNtf());
                }
                else
                {
                    player.SFExpressFreeRefreshCount++;
                }
                Draw(session);
            }
            session.Send(ack);
        }
    }
}
