/*
 * Runs a battle between two recorded teams in which cards cast on their own. OnTickBattle hands
 * out skill balls into m_skillBallCount, IsActiveSkillReady compares that count with the skill's
 * cost, and DecreaseSkillBall pays from it. Balls are counted per actor, not pooled by colour, and
 * have no cap. CheckBattleEnd picks the winner from deaths or the time limit.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// Two players' teams from a ProPVPFightInfo, all on their AI, from its seed. From
    /// PvpSkillTickTimeStart on, every PvpSkillCD ms each living card with an active skill takes a
    /// skill ball with its ActiveSkillPvpCastChance, and casts the skill when its balls pay for it.
    /// The battle ends when a team is all dead, or after PvpBattleTimeMax seconds; then the team
    /// with the higher sum of HP percents wins, and team 1 (the defender) on a tie (plain: the
    /// tables show no rule).
    /// </summary>
    public class PvpBattle : BattleBase
    {
        private ProPVPFightInfo m_fightInfo;
        /// <summary>
        /// Balls held, by actor id; an actor with no entry holds 0.
        /// </summary>
        private Dictionary<ushort, int> m_skillBallCount = new Dictionary<ushort, int>();
        /// <summary>
        /// Battle time of the next ball round; set in OnStart, then moved forward after each round.
        /// </summary>
        private int m_nextSkillBallTime;

        public PvpBattle(ProPVPFightInfo fightInfo, IPvpBattleListener listener)
            : base(fightInfo.RandomSeed, listener)
        {
            m_fightInfo = fightInfo;
        }

        private IPvpBattleListener PvpListener
        {
            get { return Listener as IPvpBattleListener; }
        }

        public int GetSkillBallCount(FightActor actor)
        {
            int count;
            return m_skillBallCount.TryGetValue(actor.ActorId, out count) ? count : 0;
        }

        protected override void OnStart()
        {
            List<ProBattleSlotInfo>[] teams = { m_fightInfo.Team0, m_fightInfo.Team1 };
            for (int teamId = 0; teamId < 2; teamId++)
            {
                for (int i = 0; i < teams[teamId].Count; i++)
                {
                    // Each card is built from its card id alone; team 0's cards get their actor
                    // ids before team 1's.
                    CardFightActor actor = FightActorFactory.CreateCardFightActor(AllocActorId(), teamId, this, new CardInfo(teams[teamId][i].CardId));
                    AddActor(actor, BattleFieldDefine.GetBaseLocation(teamId, i, actor.ProfessionType));
                }
            }
            m_nextSkillBallTime = Formula.GetConst(ConfigableConstId.PvpSkillTickTimeStart);
            if (PvpListener != null)
            {
                PvpListener.OnPvpFightStart();
            }
        }

        protected override void OnTickBattle()
        {
            if (CurrTime < m_nextSkillBallTime)
            {
                return;
            }
            // Rounds are at least one tick apart, so a PvpSkillCD of 0 still gives one round per
            // TickTime.
            m_nextSkillBallTime = CurrTime + System.Math.Max(TickTime, Formula.GetConst(ConfigableConstId.PvpSkillCD));
            foreach (List<FightActor> team in m_teamActorList)
            {
                foreach (FightActor actor in team)
                {
                    if (actor.IsDead || actor.ActiveSkill == null)
                    {
                        continue;
                    }
                    if (PvpListener != null)
                    {
                        // The pre-notice goes out for every living card with a skill, before its
                        // roll.
                        PvpListener.OnPvpFightActorTakeSkillBallPreNtf(actor);
                    }
                    // Chance is out of 10000, and the && skips TakeSkillBall when the roll fails.
                    // Each such actor draws once per round, team 0 first, so the seed fixes the
                    // draw order. The cast holds because OnStart adds only cards.
                    bool taken = Random.Next(10000) < ((CardFightActor)actor).CardInfo.ConfCardInfo.ActiveSkillPvpCastChance
                        && TakeSkillBall(actor, actor.ProfessionType);
                    if (PvpListener != null)
                    {
                        PvpListener.OnPvpFightActorTakeSkillBall(taken, actor);
                    }
                }
            }
        }

        protected override void CheckBattleEnd()
        {
            // Given in seconds; a value of 0 or less falls back to 90, i.e. the limit is 90000 ms.
            int timeMax = Formula.GetConst(ConfigableConstId.PvpBattleTimeMax);
            if (IsTeamAllDead(0) || IsTeamAllDead(1))
            {
                // Both teams dead at once counts as a team 1 win.
                EndBattle(IsTeamAllDead(1) && !IsTeamAllDead(0) ? 0 : 1);
            }
            else if (CurrTime >= (timeMax > 0 ? timeMax : 90) * 1000)
            {
                int[] hpPercentSum = new int[2];
                foreach (List<FightActor> team in m_teamActorList)
                {
                    // Every actor's percent is added, dead or not; e.g. sums of 150 and 150 give
                    // the win to team 1.
                    team.ForEach(actor => hpPercentSum[actor.TeamId] += actor.CurrHPPercent);
                }
                EndBattle(hpPercentSum[0] > hpPercentSum[1] ? 0 : 1);
            }
        }

        internal override bool IsActiveSkillReady(FightActor actor)
        {
            // There is no auto-fight switch here: a card is ready as soon as its balls cover the
            // cost.
            return actor.ActiveSkill != null && GetSkillBallCount(actor) >= actor.ActiveSkill.Cost;
        }

        internal override bool TakeSkillBall(FightActor actor, ProfessionType color)
        {
            // Always succeeds, so the roll alone decides whether a ball is taken.
            m_skillBallCount[actor.ActorId] = GetSkillBallCount(actor) + 1;
            return true;
        }

        public override bool DecreaseSkillBall(FightActor actor, int cost, bool unused)
        {
            if (cost <= 0)
            {
                return true;
            }
            if (GetSkillBallCount(actor) < cost)
            {
                // Returns false with the count unchanged when it cannot pay, e.g. 2 balls against
                // a cost of 3.
                return false;
            }
            m_skillBallCount[actor.ActorId] = GetSkillBallCount(actor) - cost;
            if (PvpListener != null)
            {
                PvpListener.OnPvpDecreaseSkillBall(actor, cost);
            }
            return true;
        }
    }
}
