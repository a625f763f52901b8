/*
 * Runs battles of the battle simulator to their end and checks that a seed and a list of player
 * commands fix the whole battle, and that skills, heals and a buff act on it. StartLevel1 builds
 * and starts a PveBattle with cards 1, 2 and 3 and queues the given commands. RunToEnd ticks until
 * IsEnd and folds winner, end time and actor HP into one string, so two runs compare equal only
 * when all of these match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quaterex.ProjectM;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Xunit;

namespace Client.Tests
{
    public class BattleTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so these static settings are set again before
        /// every test, and each battle reads the same tables and process data.
        /// </summary>
        public BattleTests()
        {
            UnityEngine.Application.streamingAssetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
            LogicDataHelper.ConfigDataLoader = new ClientConfigDataLoader("/DataRoot/ConfigData/");
            BattleSimulaterManager.ProcessDataLoader = new ClientProcessDataLoader(ResourceManager.instance.LoadTextFile("DataRoot/ConfigData/ProcessData.json"));
        }

        private static PveBattle StartLevel1(IEnumerable<PlayerInputCmd> inputs)
        {
            PveBattle battle = new PveBattle(1, 0, new List<CardInfo> { new CardInfo(1), new CardInfo(2), new CardInfo(3) }, 7, null);
            battle.Start();
            foreach (PlayerInputCmd cmd in inputs)
            {
                battle.AddPlayerInput(cmd);
            }
            return battle;
        }

        /// <summary>
        /// Runs the battle to its end and tells its result, end time and the HP of every actor on
        /// the field at its start.
        /// </summary>
        private static string RunToEnd(BattleBase battle)
        {
            List<FightActor> actors = battle.GetTeamActorList(0).Concat(battle.GetTeamActorList(1)).ToList();
            return RunToEnd(battle, actors);
        }

        private static string RunToEnd(BattleBase battle, List<FightActor> actors)
        {
            while (!battle.IsEnd)
            {
                battle.Tick();
            }
            // Team 0 winning at time 9000 with actor HPs 120 and 0 gives "0@9000:120,0".
            return battle.WinTeamId + "@" + battle.CurrTime + ":" + string.Join(",", actors.Select(actor => actor.CurrHP));
        }

        private static PlayerInputCmd Cmd(PlayerInputCmdType cmdType, ProfessionType color)
        {
            return new PlayerInputCmd(cmdType, (int)color);
        }

        [Fact]
        public void TheSameSeedAndInputsGiveTheSameBattleAndACastSkillChangesIt()
        {
            PveBattle live = StartLevel1(new[] { Cmd(PlayerInputCmdType.PickUpFlySkillBall, ProfessionType.Attacker) });
            List<FightActor> team = live.GetTeamActorList(0).ToList();
            FightActor attacker = team[0];
            // Ticks until the attacker's skill has a target, so the cast goes in at a tick that
            // the live run picks; the replay below gets only what the record kept.
            while (!attacker.ActiveSkill.TargetCtxx.CheckHasTarget())
            {
                live.Tick();
            }
            live.AddPlayerInput(Cmd(PlayerInputCmdType.ActorCastSkill, ProfessionType.Attacker));
            string liveEnd = RunToEnd(live, team);
            ProPveBattleSimCtx record = live.GetProSimCtx();
            Assert.Equal(PveBattle.ResultWin, record.Result);
            // The record holds the pick-up and then the cast, the order that Take(1) below relies
            // on to drop only the cast.
            Assert.Equal(2, record.PlayerInput.Count);

            // Built only from the recorded commands, the replay must match the live run's winner,
            // end time and every HP.
            PveBattle replay = StartLevel1(record.PlayerInput.Select(PlayerInputCmd.FromProto));
            Assert.Equal(liveEnd, RunToEnd(replay));
            Assert.Equal(record.Result, replay.Result);

            PveBattle withoutCast = StartLevel1(record.PlayerInput.Take(1).Select(PlayerInputCmd.FromProto));
            // Without the cast the end string differs, so the cast changed the battle and not only
            // the record.
            Assert.NotEqual(liveEnd, RunToEnd(withoutCast));
        }

        [Fact]
        public void SkillsHurtAndHealAndABuffChangesAStatWhileItLasts()
        {
            PveBattle battle = StartLevel1(new[] { Cmd(PlayerInputCmdType.PickUpFlySkillBall, ProfessionType.Shooter), Cmd(PlayerInputCmdType.ActorCastSkill, ProfessionType.Shooter) });
            List<FightActor> team = battle.GetTeamActorList(0).ToList();
            // Read before the buff is attached, as the baseline that both checks below compare
            // against.
            int attack = team[0].CalcAttackFinal();
            while (team[0].GetFirstBufByBufId(1) == null)
            {
                battle.Tick();
            }
            int attachTime = battle.CurrTime;
            // While buff 1 is attached the final attack is 50 higher, and the team's ball list is
            // empty by then.
            Assert.Equal(attack + 50, team[0].CalcAttackFinal());
            Assert.Empty(battle.TeamSkillBallList);
            while (team[0].GetFirstBufByBufId(1) != null)
            {
                battle.Tick();
            }
            Assert.Equal(attack, team[0].CalcAttackFinal());
            // Once the buff is gone the attack is back at its baseline, more than 5000 units of
            // battle time after it was attached.
            Assert.True(battle.CurrTime - attachTime > 5000);

            bool isMonsterHurt = false;
            bool isCardHealed = false;
            while (!battle.IsEnd)
            {
                // HP is taken before each tick, so a rise within one tick counts as a heal; the
                // index i pairs each card with its own earlier HP.
                List<int> hpBefore = team.ConvertAll(actor => actor.CurrHP);
                battle.Tick();
                isMonsterHurt |= battle.GetTeamActorList(1).Exists(monster => monster.CurrHP < monster.MaxHP);
                isCardHealed |= team.Where((actor, i) => actor.CurrHP > hpBefore[i]).Any();
            }
            Assert.True(isMonsterHurt);
            Assert.True(isCardHealed);
        }

        [Fact]
        public void APvpFightFromASeedAndTwoTeamsEndsWithTheSameWinnerTwice()
        {
            ProPVPFightInfo fightInfo = new ProPVPFightInfo();
            fightInfo.RandomSeed = 11;
            foreach (int cardId in new[] { 1, 2, 3 })
            {
                fightInfo.Team0.Add(new ProBattleSlotInfo { CardId = cardId });
            }
            foreach (int cardId in new[] { 1, 3 })
            {
                fightInfo.Team1.Add(new ProBattleSlotInfo { CardId = cardId });
            }

            PvpBattle first = new PvpBattle(fightInfo, null);
            first.Start();
            string firstEnd = RunToEnd(first);
            PvpBattle second = new PvpBattle(fightInfo, null);
            second.Start();

            // Team 0 or 1 must win, and the second battle from the same seed 11 and teams must end
            // with the same string.
            Assert.InRange(first.WinTeamId, 0, 1);
            Assert.Equal(firstEnd, RunToEnd(second));
        }
    }
}
