using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.Skill;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// A battle of two teams (0 on the left, 1 on the right), run in fixed steps of TickTime ms by
    /// Tick: the player inputs due, the battle's own flow, every actor (buffs, AI, skills), then the
    /// global processes. Every roll comes from Random, made from the seed, so the same seed and the
    /// same inputs give the same battle.
    /// </summary>
    public abstract class BattleBase
    {
        public const int TickTime = 50;

        protected List<FightActor>[] m_teamActorList = { new List<FightActor>(), new List<FightActor>() };
        private int[] m_teamKillCount = new int[2];
        private List<ProcessBase> m_globalProcessList = new List<ProcessBase>();
        private List<PlayerInputCmd> m_inputCmdList = new List<PlayerInputCmd>();
        private ushort m_nextActorId = 1;

        protected BattleBase(int randomSeed, IBattleListener listener)
        {
            Random = new Random(randomSeed);
            Listener = listener;
            WinTeamId = -1;
        }

        public int CurrTime { get; private set; }
        public Random Random { get; private set; }
        public IBattleListener Listener { get; private set; }
        public bool IsEnd { get; private set; }

        /// <summary>
        /// The team that won, once the battle has ended; -1 before.
        /// </summary>
        public int WinTeamId { get; private set; }

        public List<FightActor> GetTeamActorList(int teamId)
        {
            return m_teamActorList[teamId];
        }

        /// <summary>
        /// How many of the team's actors have been killed.
        /// </summary>
        public int GetTeamKillCount(int teamId)
        {
            return m_teamKillCount[teamId];
        }

        public void Start()
        {
            if (Listener != null)
            {
                Listener.OnBattleStart();
            }
            OnStart();
        }

        protected abstract void OnStart();

        /// <summary>
        /// Queues an input. One whose Time is not ahead of the battle (a live input) runs at the
        /// next step and takes that step's time; a recorded one runs at its own time.
        /// </summary>
        public void AddPlayerInput(PlayerInputCmd cmd)
        {
            if (cmd.Time <= CurrTime)
            {
                cmd.Time = CurrTime + TickTime;
            }
            m_inputCmdList.Add(cmd);
        }

        /// <summary>
        /// Runs one step of TickTime ms; nothing once the battle has ended.
        /// </summary>
        public void Tick()
        {
            if (IsEnd)
            {
                return;
            }
            CurrTime += TickTime;
            foreach (PlayerInputCmd cmd in m_inputCmdList.FindAll(elem => elem.Time <= CurrTime))
            {
                m_inputCmdList.Remove(cmd);
                OnPlayerInput(cmd);
            }
            OnTickBattle();
            foreach (List<FightActor> team in m_teamActorList)
            {
                foreach (FightActor actor in team.ToArray())
                {
                    actor.OnTick(TickTime);
                }
            }
            foreach (ProcessBase process in m_globalProcessList.ToArray())
            {
                if (m_globalProcessList.Contains(process) && !process.OnTick(TickTime))
                {
                    m_globalProcessList.Remove(process);
                }
            }
            foreach (List<FightActor> team in m_teamActorList)
            {
                foreach (FightActor actor in team.FindAll(elem => elem.IsDead))
                {
                    team.Remove(actor);
                    if (Listener != null)
                    {
                        Listener.OnFightActorLeave(actor);
                    }
                }
            }
            CheckBattleEnd();
        }

        protected virtual void OnPlayerInput(PlayerInputCmd cmd)
        {
        }

        protected abstract void OnTickBattle();

        protected abstract void CheckBattleEnd();

        protected void EndBattle(int winTeamId)
        {
            IsEnd = true;
            WinTeamId = winTeamId;
            if (Listener != null)
            {
                Listener.OnBattleEnd();
            }
        }

        protected ushort AllocActorId()
        {
            return m_nextActorId++;
        }

        protected void AddActor(FightActor actor, Vector2D location)
        {
            actor.CurrLocation = location;
            actor.BaseLocation = location;
            m_teamActorList[actor.TeamId].Add(actor);
            if (Listener != null)
            {
                Listener.OnFightActorEnter(actor);
            }
        }

        protected bool IsTeamAllDead(int teamId)
        {
            return !m_teamActorList[teamId].Exists(actor => !actor.IsDead);
        }

        internal virtual void OnFightActorDead(FightActor deadActor, FightActor killer)
        {
            m_teamKillCount[deadActor.TeamId]++;
            if (Listener != null)
            {
                Listener.OnFightActorDead(deadActor);
            }
            foreach (FightActor friend in m_teamActorList[deadActor.TeamId].ToArray())
            {
                friend.OnFriendBeKill(killer, deadActor);
            }
            if (killer != null && killer.TeamId != deadActor.TeamId)
            {
                killer.OnKill(deadActor);
            }
        }

        internal virtual void OnFightActorSkillCast(FightActor actor, ActiveSkill skill)
        {
        }

        /// <summary>
        /// Whether the actor's AI may cast its active skill now.
        /// </summary>
        internal abstract bool IsActiveSkillReady(FightActor actor);

        /// <summary>
        /// Gives the actor's side a skill ball of the colour; false when there is no room.
        /// </summary>
        internal abstract bool TakeSkillBall(FightActor actor, ProfessionType color);

        /// <summary>
        /// Pays a skill's cost in skill balls; false, with nothing paid, when there are too few.
        /// </summary>
        public abstract bool DecreaseSkillBall(FightActor actor, int cost, bool unused);

        public void AddGlobalProcess(ProcessBase process)
        {
            m_globalProcessList.Add(process);
        }

        public void RemoveGlobalProcess(ProcessBase process)
        {
            m_globalProcessList.Remove(process);
        }

        /// <summary>
        /// The living actors of the team touched by a circle of radius moved from from by dx along
        /// X, except those in excludeIds, nearest the start first.
        /// </summary>
        public List<FightActor> GetActorsInCapsuleOfX(Vector2D from, int radius, int dx, int teamId, List<ushort> excludeIds)
        {
            int minX = Math.Min(from.X, from.X + dx);
            int maxX = Math.Max(from.X, from.X + dx);
            List<FightActor> result = m_teamActorList[teamId].FindAll(actor =>
            {
                if (actor.IsDead || (excludeIds != null && excludeIds.Contains(actor.ActorId)))
                {
                    return false;
                }
                Vector2D nearest = new Vector2D(Math.Max(minX, Math.Min(maxX, actor.CurrLocation.X)), from.Y);
                long sumRadius = radius + actor.CollisionRadius;
                return Vector2D.DistancePow(nearest, actor.CurrLocation) <= sumRadius * sumRadius;
            });
            result.Sort((a1, a2) =>
            {
                int d1 = Math.Abs(a1.CurrLocation.X - from.X);
                int d2 = Math.Abs(a2.CurrLocation.X - from.X);
                return d1 != d2 ? d1 - d2 : a1.ActorId - a2.ActorId;
            });
            return result;
        }
    }
}
