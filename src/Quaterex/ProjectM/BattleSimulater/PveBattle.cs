/*
 * Runs a level's battle as a state machine driven by OnTickBattle. A wave sits in its start delay
 * while m_isInWaveStartDelay is set; its monsters then wait in m_waveMonsterList until sent;
 * m_waveEndTime marks the wave cleared, and CheckBattleEnd reads the same fields to decide the
 * result. OnStart must create the cards before StartWave(0), which calls OnWaveStart on them.
 * TeamSkillBallList is one pool, fed by wave rolls, pick-up inputs and TakeSkillBall and drained
 * by DecreaseSkillBall. Monster cast times sit in m_monsterActiveSkillTime, set on entry and after
 * each active cast.
 */
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Skill;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// A level's battle: the player's cards (team 0) against the level's waves of monsters
    /// (team 1). Each wave starts with a delay (WaveStartDelay, cut short by WaveStartDelayStop),
    /// at whose end the team may get skill balls (the wave's three chances); then its monsters come
    /// in on their lines after their StartDelay. A wave ends when all its monsters are dead, and the
    /// next starts WaveEndDelay later. The battle is won when the last wave ends, lost when the whole
    /// team is dead. Cards cast their active skills on an ActorCastSkill input, or by themselves in
    /// the auto-fight state, paying with the team's skill balls of their colour.
    /// </summary>
    public class PveBattle : BattleBase
    {
        public const int ResultWin = 1;
        public const int ResultLose = 2;

        /// <summary>
        /// A battle that has not ended after this many ms is lost (the tables set no limit).
        /// </summary>
        public const int BattleTimeMax = 600000;

        /// <summary>
        /// Room for the team's skill balls (the tables set none).
        /// </summary>
        public const int SkillBallCountMax = 5;

        /// <summary>
        /// A monster of the current wave waiting to be sent: SendTime is the battle time it enters,
        /// and IsPreEnterSent keeps its pre-entry notice to one.
        /// </summary>
        private class WaveMonster
        {
            public ConfBattleWaveMonsterInfo Conf;
            public int SendTime;
            public bool IsPreEnterSent;
        }

        private ConfBattleInfo m_confBattleInfo;
        private ConfBattleWaveInfo m_confWaveInfo;
        private List<CardInfo> m_teamCardList;
        private int m_monsterLevel;
        /// <summary>
        /// -1 before the first wave starts; after that, the index into WaveIdList of the current
        /// wave.
        /// </summary>
        private int m_waveIndex = -1;
        private bool m_isInWaveStartDelay;
        private int m_waveStartDelayEndTime;
        /// <summary>
        /// -1 while the current wave is not cleared; otherwise the time it was cleared, from which
        /// WaveEndDelay counts.
        /// </summary>
        private int m_waveEndTime = -1;
        private List<WaveMonster> m_waveMonsterList = new List<WaveMonster>();
        /// <summary>
        /// By monster actor id, the battle time at which that monster's active skill becomes ready.
        /// </summary>
        private Dictionary<ushort, int> m_monsterActiveSkillTime = new Dictionary<ushort, int>();

        /// <summary>
        /// The battle of the level pveLevelId with the team's cards in slot order. monsterLevel,
        /// when above 0, sets the monsters' level (adventure fights); else the level's MonsterLevel
        /// does, and when that is 0 too, each wave monster's own.
        /// </summary>
        public PveBattle(int pveLevelId, int monsterLevel, List<CardInfo> teamCardList, int randomSeed, IPveBattleListener listener)
            : base(randomSeed, listener)
        {
            ConfPveLevelInfo confPveLevelInfo = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(pveLevelId);
            if (confPveLevelInfo == null)
            {
                throw new InvalidConfIdException("invalid pveLevelId", pveLevelId);
            }
            m_confBattleInfo = LogicDataHelper.ConfigDataLoader.GetBattleInfo(confPveLevelInfo.BattleId);
            if (m_confBattleInfo == null)
            {
                throw new InvalidConfIdException("invalid battleId", confPveLevelInfo.BattleId);
            }
            // A level of 0 here is kept and later falls back to each wave monster's own level in
            // SendMonster.
            m_monsterLevel = monsterLevel > 0 ? monsterLevel : confPveLevelInfo.MonsterLevel;
            m_teamCardList = teamCardList;
            SimCtx = new PveBattleSimCtx();
            SimCtx.PveBattleId = m_confBattleInfo.BattleId;
            SimCtx.RandomSeed = randomSeed;
            TeamSkillBallList = new List<ProfessionType>();
        }

        public PveBattleSimCtx SimCtx { get; private set; }
        public List<ProfessionType> TeamSkillBallList { get; private set; }
        public bool IsAutoFight { get; private set; }

        /// <summary>
        /// ResultWin or ResultLose once the battle has ended, 0 before.
        /// </summary>
        public int Result
        {
            // WinTeamId 0 is the player's team, so e.g. EndBattle(1) gives ResultLose.
            get { return !IsEnd ? 0 : WinTeamId == 0 ? ResultWin : ResultLose; }
        }

        public bool IsWaveMonsterAllSent()
        {
            // True once the last wave's delay has ended and every one of its monsters has entered;
            // living monsters may remain.
            return m_waveIndex == m_confBattleInfo.WaveIdList.Count - 1 && !m_isInWaveStartDelay && m_waveMonsterList.Count == 0;
        }

        public bool IsInBossWave()
        {
            return m_confWaveInfo != null && m_confWaveInfo.IsBossWave != 0;
        }

        /// <summary>
        /// The record a server replays: the result and the inputs that ran.
        /// </summary>
        public ProPveBattleSimCtx GetProSimCtx()
        {
            ProPveBattleSimCtx proSimCtx = new ProPveBattleSimCtx();
            proSimCtx.Result = Result;
            foreach (PlayerInputCmd cmd in SimCtx.PlayerInputCmdList)
            {
                proSimCtx.PlayerInput.Add(cmd.ToProto());
            }
            return proSimCtx;
        }

        private IPveBattleListener PveListener
        {
            get { return Listener as IPveBattleListener; }
        }

        protected override void OnStart()
        {
            for (int i = 0; i < m_teamCardList.Count; i++)
            {
                // Ids are handed out in slot order; e.g. a Shooter in slot 4 stands at X = -(800 +
                // 100) = -900, Y = GetLineY(1) = 0.
                CardFightActor actor = FightActorFactory.CreateCardFightActor(AllocActorId(), 0, this, m_teamCardList[i]);
                AddActor(actor, BattleFieldDefine.GetBaseLocation(0, i, actor.ProfessionType));
            }
            StartWave(0);
        }

        private void StartWave(int index)
        {
            m_waveIndex = index;
            m_confWaveInfo = LogicDataHelper.ConfigDataLoader.GetBattleWaveInfo(m_confBattleInfo.WaveIdList[index]);
            if (m_confWaveInfo == null)
            {
                throw new InvalidConfIdException("invalid battleWaveId", m_confBattleInfo.WaveIdList[index]);
            }
            m_isInWaveStartDelay = true;
            // The delay's end is an absolute battle time; a WaveStartDelayStop input may move it
            // to the current time.
            m_waveStartDelayEndTime = CurrTime + Formula.GetConst(ConfigableConstId.WaveStartDelay);
            // Reset so the wave-end check in OnTickBattle can fire again for this wave.
            m_waveEndTime = -1;
            if (PveListener != null)
            {
                PveListener.OnPveWaveStart(index, m_confWaveInfo);
            }
            // A copy is iterated, so changes to the team list made during OnWaveStart cannot
            // invalidate the enumeration.
            foreach (FightActor actor in m_teamActorList[0].ToArray())
            {
                actor.OnWaveStart();
            }
        }

        /// <summary>
        /// Rolls the wave's skill balls (each chance only after the one before came; the team's
        /// WaveSkillBall2/3RateMulti raise the second and third), each of the colour of a random
        /// living card, and schedules the wave's monsters.
        /// </summary>
        private void EndWaveStartDelay()
        {
            m_isInWaveStartDelay = false;
            List<ProfessionType> ballList = new List<ProfessionType>();
            List<FightActor> aliveList = m_teamActorList[0].FindAll(actor => !actor.IsDead);
            // Rolls stop at the first failure or when no card lives, so at most
            // SkillBallChanceList.Count balls come.
            for (int i = 0; i < m_confWaveInfo.SkillBallChanceList.Count && aliveList.Count > 0; i++)
            {
                long chance = m_confWaveInfo.SkillBallChanceList[i];
                if (i > 0)
                {
                    PropertiesId multiId = i == 1 ? PropertiesId.WaveSkillBall2RateMulti : PropertiesId.WaveSkillBall3RateMulti;
                    // Chances are out of 10000, raised by the sum of the living cards'
                    // multipliers; e.g. a chance of 5000 with multipliers summing to 2000 gives
                    // 5000 * 12000 / 10000 = 6000.
                    chance = chance * (10000 + aliveList.ConvertAll(actor => actor.GetPropertiesById(multiId)).Sum()) / 10000;
                }
                // Draws come in a fixed order from the battle's seed, so the same seed and inputs
                // give the same balls only while that order stays the same.
                if (Random.Next(10000) >= chance)
                {
                    break;
                }
                ballList.Add(aliveList[Random.Next(aliveList.Count)].ProfessionType);
            }
            // Balls beyond SkillBallCountMax are lost: with 4 held and 3 rolled, takeCount is 1.
            int takeCount = 0;
            foreach (ProfessionType color in ballList)
            {
                takeCount += AddTeamSkillBall(color) ? 1 : 0;
            }
            if (PveListener != null)
            {
                PveListener.OnPveWaveStartDelayEnd(ballList, takeCount);
            }
            foreach (int waveMonsterId in m_confWaveInfo.WaveMonsterIdList)
            {
                ConfBattleWaveMonsterInfo conf = LogicDataHelper.ConfigDataLoader.GetBattleWaveMonsterInfo(waveMonsterId);
                if (conf == null)
                {
                    throw new InvalidConfIdException("invalid waveMonsterInfoId", waveMonsterId);
                }
                WaveMonster waveMonster = new WaveMonster();
                waveMonster.Conf = conf;
                // Each monster's delay counts from the end of the wave's start delay, not from the
                // wave's start.
                waveMonster.SendTime = CurrTime + conf.StartDelay;
                m_waveMonsterList.Add(waveMonster);
            }
        }

        protected override void OnTickBattle()
        {
            if (m_isInWaveStartDelay)
            {
                if (CurrTime >= m_waveStartDelayEndTime)
                {
                    EndWaveStartDelay();
                }
                // Returning here also skips the sending loop on the tick the delay ends, so a
                // monster with StartDelay 0 enters on the next tick.
                return;
            }
            int preEntryTime = Formula.GetConst(ConfigableConstId.MonsterPreEntryBattleTimespan);
            // A copy is iterated because sent monsters are removed from the list inside the loop.
            foreach (WaveMonster waveMonster in m_waveMonsterList.ToArray())
            {
                // Checked before the send, so a monster whose pre-entry and send times both pass
                // in one tick gets its notice first.
                if (!waveMonster.IsPreEnterSent && CurrTime >= waveMonster.SendTime - preEntryTime)
                {
                    waveMonster.IsPreEnterSent = true;
                    if (PveListener != null)
                    {
                        PveListener.OnPveMonsterPreEnterBattle(waveMonster.Conf.StartLine);
                    }
                }
                if (CurrTime >= waveMonster.SendTime)
                {
                    m_waveMonsterList.Remove(waveMonster);
                    SendMonster(waveMonster.Conf);
                }
            }
            // A wave counts as cleared only while the team lives, and only once, since
            // m_waveEndTime stays set until the next StartWave.
            if (m_waveEndTime < 0 && m_waveMonsterList.Count == 0 && IsTeamAllDead(1) && !IsTeamAllDead(0))
            {
                m_waveEndTime = CurrTime;
                if (PveListener != null)
                {
                    PveListener.OnPveWaveEnd(m_waveIndex);
                }
            }
            else if (m_waveEndTime >= 0 && m_waveIndex + 1 < m_confBattleInfo.WaveIdList.Count
                && CurrTime >= m_waveEndTime + Formula.GetConst(ConfigableConstId.WaveEndDelay))
            {
                // Not reached after the last wave; CheckBattleEnd ends the battle as won instead.
                StartWave(m_waveIndex + 1);
            }
        }

        private void SendMonster(ConfBattleWaveMonsterInfo conf)
        {
            ConfMonsterInfo confMonsterInfo = LogicDataHelper.ConfigDataLoader.GetMonsterInfo(conf.MonsterId);
            if (confMonsterInfo == null)
            {
                throw new InvalidConfIdException("invalid monsterId", conf.MonsterId);
            }
            MonsterFightActor actor = FightActorFactory.CreateMonsterFightActor(AllocActorId(), 1, this, confMonsterInfo, conf,
                m_monsterLevel > 0 ? m_monsterLevel : conf.MonsterLevel);
            // The first active cast waits FirstActiveSkillCD from entry; later casts are timed in
            // OnFightActorSkillCast.
            m_monsterActiveSkillTime[actor.ActorId] = CurrTime + confMonsterInfo.FirstActiveSkillCD;
            // Monsters enter at X = MonsterEnterX (1300), beyond the grids; e.g. StartLine 2 gives
            // Y = (2 - 1) * 200 = 200.
            AddActor(actor, new Vector2D(BattleFieldDefine.MonsterEnterX, BattleFieldDefine.GetLineY(conf.StartLine)));
        }

        protected override void CheckBattleEnd()
        {
            // Loss is checked first, so a battle still running at 600000 ms is lost even if its
            // last wave is cleared on that tick.
            if (IsTeamAllDead(0) || CurrTime >= BattleTimeMax)
            {
                EndBattle(1);
            }
            else if (m_waveEndTime >= 0 && m_waveIndex + 1 >= m_confBattleInfo.WaveIdList.Count)
            {
                EndBattle(0);
            }
        }

        protected override void OnPlayerInput(PlayerInputCmd cmd)
        {
            // Every command is logged, even one that finds no actor and changes nothing, so
            // GetProSimCtx returns them all.
            SimCtx.PlayerInputCmdList.Add(cmd);
            // Param 0 is taken as a living team card's actor id; ActorCastSkill below looks up its
            // own actor instead.
            FightActor actor = m_teamActorList[0].Find(elem => elem.ActorId == cmd.GetParam(0) && !elem.IsDead);
            switch (cmd.CmdType)
            {
                case PlayerInputCmdType.WaveStartDelayStop:
                    // The delay then ends at the next check in OnTickBattle; outside a delay, the
                    // next StartWave resets the value.
                    m_waveStartDelayEndTime = CurrTime;
                    break;
                case PlayerInputCmdType.ActorMove2Grid:
                    if (actor != null)
                    {
                        actor.CommandLocation = new Vector2D(actor.CurrLocation.X, BattleFieldDefine.GetLineY(cmd.GetParam(1)));
                    }
                    break;
                case PlayerInputCmdType.ActorMove2Location:
                    if (actor != null)
                    {
                        actor.CommandLocation = new Vector2D(cmd.GetParam(1), cmd.GetParam(2));
                    }
                    break;
                case PlayerInputCmdType.ActorAttack:
                    if (actor != null)
                    {
                        // A target id that matches no living monster sets PreferTarget to null.
                        actor.PreferTarget = m_teamActorList[1].Find(elem => elem.ActorId == cmd.GetParam(1) && !elem.IsDead);
                    }
                    break;
                case PlayerInputCmdType.ActorCastSkill:
                    // Here param 0 is a profession, and the first living card of it with an active
                    // skill is chosen.
                    actor = m_teamActorList[0].Find(elem => !elem.IsDead && (int)elem.ProfessionType == cmd.GetParam(0) && elem.ActiveSkill != null);
                    if (actor != null)
                    {
                        actor.CastActiveSkill();
                    }
                    break;
                case PlayerInputCmdType.PickUpFlySkillBall:
                    // Goes through the same cap as wave balls, so a pick-up made with 5 balls held
                    // is dropped.
                    AddTeamSkillBall((ProfessionType)cmd.GetParam(0));
                    break;
                case PlayerInputCmdType.ChangeAutoFightState:
                    IsAutoFight = cmd.GetParam(0) != 0;
                    break;
            }
        }

        internal override void OnFightActorDead(FightActor deadActor, FightActor killer)
        {
            base.OnFightActorDead(deadActor, killer);
            MonsterFightActor monster = deadActor as MonsterFightActor;
            if (monster == null)
            {
                SimCtx.FallenFriendCount++;
            }
            else if (PveListener != null)
            {
                PveListener.OnWaveEndDropItem(monster, monster.IsBoss);
            }
        }

        internal override void OnFightActorSkillCast(FightActor actor, ActiveSkill skill)
        {
            MonsterFightActor monster = actor as MonsterFightActor;
            if (monster != null && skill == monster.ActiveSkill)
            {
                // Only the monster's own active skill restarts the wait; e.g. a cast at 20000 ms
                // with ActiveSkillCD 8000 makes it ready again at 28000.
                m_monsterActiveSkillTime[monster.ActorId] = CurrTime + monster.ConfMonsterInfo.ActiveSkillCD;
            }
        }

        internal override bool IsActiveSkillReady(FightActor actor)
        {
            if (actor.ActiveSkill == null)
            {
                return false;
            }
            if (actor.TeamId == 0)
            {
                // Cards are ready only in auto-fight; otherwise they cast through ActorCastSkill
                // inputs. Only balls of the card's own colour are counted.
                return IsAutoFight && TeamSkillBallList.FindAll(color => color == actor.ProfessionType).Count >= actor.ActiveSkill.Cost;
            }
            int time;
            // An actor with no entry, such as one not sent by SendMonster, is never ready.
            return m_monsterActiveSkillTime.TryGetValue(actor.ActorId, out time) && CurrTime >= time;
        }

        private bool AddTeamSkillBall(ProfessionType color)
        {
            // The cap covers all balls together, whatever their colour.
            if (TeamSkillBallList.Count >= SkillBallCountMax)
            {
                return false;
            }
            TeamSkillBallList.Add(color);
            return true;
        }

        internal override bool TakeSkillBall(FightActor actor, ProfessionType color)
        {
            // Balls offered to monsters are refused.
            return actor.TeamId == 0 && AddTeamSkillBall(color);
        }

        /// <summary>
        /// The team pays with balls of the caster's colour; monsters pay nothing.
        /// </summary>
        public override bool DecreaseSkillBall(FightActor actor, int cost, bool unused)
        {
            if (cost <= 0 || actor.TeamId != 0)
            {
                return true;
            }
            if (TeamSkillBallList.FindAll(color => color == actor.ProfessionType).Count < cost)
            {
                return false;
            }
            for (int i = 0; i < cost; i++)
            {
                // Each Remove takes the first ball of that colour; e.g. [Shooter, Healer, Shooter]
                // paying 2 for a Shooter leaves [Healer].
                TeamSkillBallList.Remove(actor.ProfessionType);
            }
            if (PveListener != null)
            {
                PveListener.OnPveDecreaseTeamSkillBall(actor.ProfessionType, cost);
            }
            return true;
        }
    }
}
