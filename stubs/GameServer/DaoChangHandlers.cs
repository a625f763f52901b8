// Stand-in for the game server: the dao chang (apply, then fight other players' teams a number of times a day).
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    /// <summary>
    /// While the activity takes applications the player may apply once; in its fight phase an
    /// applied player fights the server's other players (the guild stand-in's members, each with
    /// their team card), DaoChangActivityChallengeCountMax times a day and once more for each
    /// challenge bought (DaoChangActivityPurcharseChallengeCount gold, at most
    /// DaoChangActivityChallengeCountRefreshNumMax a day). The server runs the fight from its seed
    /// and both teams; the client replays the same fight.
    /// </summary>
    public static class DaoChangHandlers
    {
        public const int ResultWrongState = -1;
        public const int ResultApplied = -2;
        public const int ResultNoPurchaseLeft = -2;
        public const int ResultUnknownOpponent = -2;
        public const int ResultNoChallengeLeft = -3;

        /// <summary>
        /// DaoChangChallengeCountPurchaseReqNetTask's failure code.
        /// </summary>
        public const int ResultGold = -4;

        public static void Register(Server server)
        {
            server.Handle<DaoChangInfoReq>((session, req) => session.Send(MakeInfo(session)));
            server.Handle<DaoChangApplicationReq>(OnApplicationReq);
            server.Handle<DaoChangChallengeCountPurchaseReq>(OnChallengeCountPurchaseReq);
            server.Handle<DaoChangPVPFightResultVerifyReq>(OnPVPFightResultVerifyReq);
        }

        /// <summary>
        /// The phase, the application, the day's challenges and purchases, and in the fight phase
        /// the opponents' ids.
        /// </summary>
        public static DaoChangInfoAck MakeInfo(Session session)
        {
            Player player = session.Server.Player;
            NewDay(session);
            DaoChangInfoAck ack = new DaoChangInfoAck
            {
                State = (int)player.DaoChangState, ApplicationFinished = player.DaoChangApplied,
                ChallengeCount = player.DaoChangChallengeCount, ChallengeCountPurchaseCount = player.DaoChangPurchaseCount,
            };
            if (player.DaoChangState == DaoChangActivityState.Fight)
            {
                ack.TeamUserIdList.AddRange(Opponents(session).Select(member => member.UserId));
            }
            return ack;
        }

        private static IEnumerable<ProGuildMemberInfo> Opponents(Session session)
        {
            return session.Server.Guilds.Guilds.SelectMany(guild => guild.Members).Where(member => member.UserId != session.Server.Player.Name);
        }

        private static void NewDay(Session session)
        {
            Player player = session.Server.Player;
            if (player.DaoChangDay != DateTime.Today)
            {
                player.DaoChangDay = DateTime.Today;
                player.DaoChangChallengeCount = PveHandlers.Loader(session).GetConfigableConst(ConfigableConstId.DaoChangActivityChallengeCountMax).Value;
                player.DaoChangPurchaseCount = 0;
            }
        }

        private static bool InFight(Player player)
        {
            return player.DaoChangState == DaoChangActivityState.Fight && player.DaoChangApplied;
        }

        private static void OnApplicationReq(Session session, DaoChangApplicationReq req)
        {
            Player player = session.Server.Player;
            DaoChangApplicationAck ack = new DaoChangApplicationAck();
            ack.Result = player.DaoChangState != DaoChangActivityState.Application ? ResultWrongState : player.DaoChangApplied ? ResultApplied : 0;
            player.DaoChangApplied |= ack.Result == 0;
            session.Send(ack);
        }

        private static void OnChallengeCountPurchaseReq(Session session, DaoChangChallengeCountPurchaseReq req)
        {
            Player player = session.Server.Player;
            ClientConfigDataLoader loader = PveHandlers.Loader(session);
            NewDay(session);
            int cost = loader.GetConfigableConst(ConfigableConstId.DaoChangActivityPurcharseChallengeCount).Value;
            DaoChangChallengeCountPurchaseAck ack = new DaoChangChallengeCountPurchaseAck();
            if (!InFight(player))
            {
                ack.Result = ResultWrongState;
            }
            else if (player.DaoChangPurchaseCount >= loader.GetConfigableConst(ConfigableConstId.DaoChangActivityChallengeCountRefreshNumMax).Value)
            {
                ack.Result = ResultNoPurchaseLeft;
            }
            else if (player.GoldMoney < cost)
            {
                ack.Result = ResultGold;
            }
            else
            {
                player.GoldMoney -= cost;
                player.DaoChangPurchaseCount++;
                player.DaoChangChallengeCount++;
                session.Send(player.ToInfoNtf());
            }
            ack.ChallengeCountPurchaseCount = player.DaoChangPurchaseCount;
            session.Send(ack);
        }

        private static void OnPVPFightResultVerifyReq(Session session, DaoChangPVPFightResultVerifyReq req)
        {
            Player player = session.Server.Player;
            PveHandlers.Loader(session);
            NewDay(session);
            ProGuildMemberInfo opponent = Opponents(session).FirstOrDefault(member => member.UserId == req.UserId);
            DaoChangPVPFightResultVerifyAck ack = new DaoChangPVPFightResultVerifyAck();
            if (!InFight(player))
            {
                ack.Result = ResultWrongState;
            }
            else if (opponent == null)
            {
                ack.Result = ResultUnknownOpponent;
            }
            else if (player.DaoChangChallengeCount <= 0)
            {
                ack.Result = ResultNoChallengeLeft;
            }
            else
            {
                player.DaoChangChallengeCount--;
                ProPVPFightInfo fight = new ProPVPFightInfo { RandomSeed = PveHandlers.Rand.Next(), FightTime = DateTime.Now.Ticks };
                fight.Team0.AddRange(player.GetTeamCards().Select(card => new ProBattleSlotInfo { CardId = card.CardId }));
                fight.Team1.Add(new ProBattleSlotInfo { CardId = opponent.BattleTeamCardId });
                PvpBattle battle = new PvpBattle(fight, null);
                battle.Start();
                while (!battle.IsEnd)
                {
                    battle.Tick();
                }
                fight.Result = battle.WinTeamId;
                ack.FightInfo = fight;
            }
            ack.ChallengeNumLeft = (uint)player.DaoChangChallengeCount;
            session.Send(ack);
        }
    }
}
