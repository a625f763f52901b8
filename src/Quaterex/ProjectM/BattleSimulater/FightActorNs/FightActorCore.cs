/*
 * FightActor models one combatant whose stats are recomputed on every read: its config value, plus
 * its own buffs, plus the friend-property buffs of living teammates. Hits, heals, knockbacks and
 * buff changes come in through the OnProcessEvent and OnBufEvent methods. These update CurrHP or
 * the buff list and report to the battle's listener when one is set; HP at or below 0 runs Die,
 * which tells the battle. Each battle step calls OnTick, which expires buffs, lets stun, knockback
 * or the AI drive the actor, and then ticks the skills. OnCreate builds the skills and fills HP,
 * so until it runs the skills are null and CurrHP is 0.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.Skill;

namespace Quaterex.ProjectM.BattleSimulater.FightActorNs
{
    /// <summary>
    /// One fighter on the field. Its stats are its config's values plus its buffs' and its
    /// friends' friend buffs'; it holds HP, a place, a state, three skills (normal, melee for
    /// shooters, active) and an AI that chooses what to do each tick it is free.
    /// </summary>
    public abstract partial class FightActor
    {
        /// <summary>
        /// States are reported to the listener only through SetState, and Dead is entered only from
        /// Die.
        /// </summary>
        public enum StateId
        {
            Idle,
            Move,
            CastSkill,
            KnockBack,
            Stun,
            Dead,
        }

        /// <summary>
        /// The battle supplies team lists, the current time and the listener, and it receives this
        /// actor's death and skill-cast notices.
        /// </summary>
        protected BattleBase m_battle;
        /// <summary>
        /// OnTick skips the AI when this is null, so an actor without one only reacts to stun,
        /// knockback and its running skills.
        /// </summary>
        protected FightActorAIBase m_actorAI;
        /// <summary>
        /// Lookups use List.Find, so when several buffs match, the one attached earliest wins.
        /// </summary>
        protected List<FightBuf> m_bufList = new List<FightBuf>();
        protected ActiveSkill m_normalSkill;
        protected ActiveSkill m_meleeSkill;
        protected ActiveSkill m_activeSkill;
        /// <summary>
        /// This is the skill last started by CastSkill, and CancelSkills clears it; IsBusy and
        /// IsInvincible both read it.
        /// </summary>
        protected ActiveSkill m_currSkill;
        /// <summary>
        /// This is the battle time from which IsNormalSkillReady is true. Only a normal or melee
        /// cast sets it, and it starts at 0, so the first normal attack is ready at once.
        /// </summary>
        private int m_nextNormalSkillTime;
        /// <summary>
        /// The knockback's clamped target X and the lay-down time still left once it is reached;
        /// TickKnockBack consumes both.
        /// </summary>
        private int m_knockBackDestX;
        private int m_layDownTime;

        /// <summary>
        /// Raised by OnFriendBeKill, OnTick, OnWaveStart, OnKill and OnProcessEventOnHit
        /// respectively; buff damage does not raise EventOnBeHit.
        /// </summary>
        public event Action<FightActor, FightActor> EventOnFriendBeKill;
        public event Action<int> EventOnTick;
        public event Action EventOnWaveStart;
        internal event Action<FightActor> EventOnKill;
        internal event Action EventOnBeHit;

        /// <summary>
        /// Skills and HP stay unset here; OnCreate fills them after construction.
        /// </summary>
        protected FightActor(ushort actorId, int teamId, BattleBase battle)
        {
            ActorId = actorId;
            TeamId = teamId;
            m_battle = battle;
            State = StateId.Idle;
        }

        public abstract int GetNormalActiveSkillId();
        protected abstract int GetMeleeActiveSkillId4Shooter();
        protected abstract int GetActiveSkillId();
        protected abstract List<int> GetActivedPassiveSkillIdList();
        /// <summary>
        /// This is the base value before any buff; GetPropertiesById adds the buff parts on top of
        /// it.
        /// </summary>
        protected abstract int CalcPropertiesFromConf(PropertiesId propertiesId);
        protected abstract int CalcNormalAttackCD();
        protected abstract int CalcNormalHealCD();
        public abstract string Name { get; }
        public abstract ProfessionType ProfessionType { get; }
        public abstract string AnimationName { get; }
        public abstract int CollisionRadius { get; }
        public abstract int SelectCollisionRadius { get; }

        /// <summary>
        /// Attaches the passive skills' buffs for good, makes the skills and fills the HP.
        /// </summary>
        public virtual void OnCreate()
        {
            // Passive buffs are attached with canBeRemove false, so OnProcessEventOnDetachBuf will
            // never remove them, and an unknown passive id throws instead of being skipped.
            foreach (int passiveSkillId in GetActivedPassiveSkillIdList())
            {
                ConfPassiveSkillInfo confPassiveSkillInfo = LogicDataHelper.ConfigDataLoader.GetPassiveSkillInfo(passiveSkillId);
                if (confPassiveSkillInfo == null)
                {
                    throw new InvalidConfIdException("invalid passiveSkillId", passiveSkillId);
                }
                foreach (int bufId in confPassiveSkillInfo.BufIdList)
                {
                    // AttachBuf returns null when the buff is refused, for example for an ignored
                    // flag; no listener notice is sent then.
                    FightBuf buf = AttachBuf(bufId, this, false);
                    if (buf != null && Listener != null)
                    {
                        Listener.OnFightActorPassiveSkillActive(this, buf);
                    }
                }
            }
            // Only the normal and melee skills get the PVP range constant; the active skill is
            // always created with 0.
            int attackRangeMulti = m_battle is PvpBattle ? Formula.GetConst(ConfigableConstId.PVPNormalMeleeAttackRangeMulti) : 0;
            m_normalSkill = CreateSkill(GetNormalActiveSkillId(), attackRangeMulti);
            m_meleeSkill = CreateSkill(GetMeleeActiveSkillId4Shooter(), attackRangeMulti);
            m_activeSkill = CreateSkill(GetActiveSkillId(), 0);
            // MaxHP is read after the passive buffs are attached, so passive HP bonuses are
            // included in the starting HP.
            CurrHP = MaxHP;
        }

        private ActiveSkill CreateSkill(int skillId, int attackRangeMulti)
        {
            // Skill id 0 means the actor has no such skill and yields null. The heal-range
            // property is read now, with the passive buffs already attached.
            return skillId == 0 ? null : ActiveSkillFactory.CreateSkill(skillId, this, m_battle, attackRangeMulti, GetPropertiesById(PropertiesId.NormalHealRangMulti));
        }

        public ushort ActorId { get; private set; }
        public int TeamId { get; private set; }
        /// <summary>
        /// Flipping the lowest bit pairs the teams: 0 gives 1 and 1 gives 0.
        /// </summary>
        public int EnemyTeamId { get { return TeamId ^ 1; } }
        public BattleBase Battle { get { return m_battle; } }
        public FightActorAIBase AI { get { return m_actorAI; } }
        public Vector2D CurrLocation { get; internal set; }
        public Vector2D BaseLocation { get; internal set; }
        public StateId State { get; private set; }
        public bool IsDead { get; private set; }
        public int CurrHP { get; private set; }
        public int KillCount { get; private set; }
        public ActiveSkill ActiveSkill { get { return m_activeSkill; } }

        /// <summary>
        /// Cards waiting off the field; every actor of this simulator fights, so never.
        /// </summary>
        public bool IsInReinforcement { get { return false; } }

        /// <summary>
        /// Where a player's command sends the actor, and the enemy it told the actor to attack.
        /// </summary>
        internal Vector2D? CommandLocation { get; set; }
        /// <summary>
        /// CastActiveSkill hands this to the skill as its preferred target.
        /// </summary>
        internal FightActor PreferTarget { get; set; }

        /// <summary>
        /// Only death hides an actor here; the Invisible flag is not consulted.
        /// </summary>
        public bool IsVisible()
        {
            return !IsDead;
        }

        public int MaxHP
        {
            get
            {
                // Example: HP 1000, HPMulti 2000, HPAdd 0, HPPriorityMulti 0 gives 1000 * 12000 /
                // 10000 = 1200. The floor of 1 keeps CurrHPPercent from dividing by zero.
                return Math.Max(1, Formula.CalcPropertyFinal(GetPropertiesById(PropertiesId.HP), GetPropertiesById(PropertiesId.HPMulti),
                    GetPropertiesById(PropertiesId.HPAdd), GetPropertiesById(PropertiesId.HPPriorityMulti)));
            }
        }

        public int CurrHPPercent
        {
            // The long product avoids overflow. Min caps the result at 100 when CurrHP is above a
            // MaxHP that has since dropped; example: 450 of 1200 gives 37.
            get { return Math.Min(100, (int)((long)CurrHP * 100 / MaxHP)); }
        }

        protected IBattleListener Listener
        {
            get { return m_battle.Listener; }
        }

        public int GetPropertiesById(PropertiesId propertiesId)
        {
            bool stable;
            // Nothing is cached, so every stat read walks this actor's buffs and every teammate's
            // buffs.
            int value = CalcPropertiesFromConf(propertiesId);
            foreach (FightBuf buf in m_bufList)
            {
                // The stable flag returned by each buff is not used here.
                value += buf.GetPropertiesById(propertiesId, out stable);
            }
            // Only teammates other than this actor that are still alive contribute, so a dead
            // friend's aura stops at once.
            foreach (FightActor friend in m_battle.GetTeamActorList(TeamId))
            {
                if (friend == this || friend.IsDead)
                {
                    continue;
                }
                foreach (FightBuf buf in friend.m_bufList)
                {
                    FightBufFriendPropertiesModify friendBuf = buf as FightBufFriendPropertiesModify;
                    if (friendBuf != null)
                    {
                        value += friendBuf.GetPropertiesByIdForFriend(propertiesId, this);
                    }
                }
            }
            return value;
        }

        public int GetPropertiesByIdWithTarget(PropertiesId propertiesId, FightActor destActor)
        {
            // Target-dependent parts come only from this actor's own buffs; teammates add nothing
            // target-specific.
            int value = GetPropertiesById(propertiesId);
            foreach (FightBuf buf in m_bufList)
            {
                value += buf.GetPropertiesByIdWithTarget(propertiesId, destActor);
            }
            return value;
        }

        public int CalcAttackFinal()
        {
            return Formula.CalcPropertyFinal(GetPropertiesById(PropertiesId.Attack), GetPropertiesById(PropertiesId.AttackMulti),
                GetPropertiesById(PropertiesId.AttackAdd), GetPropertiesById(PropertiesId.AttackPriorityMulti));
        }

        public int CalcAttackFinalWithTarget(FightActor destActor)
        {
            return Formula.CalcPropertyFinal(GetPropertiesByIdWithTarget(PropertiesId.Attack, destActor), GetPropertiesByIdWithTarget(PropertiesId.AttackMulti, destActor),
                GetPropertiesByIdWithTarget(PropertiesId.AttackAdd, destActor), GetPropertiesByIdWithTarget(PropertiesId.AttackPriorityMulti, destActor));
        }

        public int CalcDefendFinal()
        {
            return Formula.CalcPropertyFinal(GetPropertiesById(PropertiesId.Defend), GetPropertiesById(PropertiesId.DefendMulti),
                GetPropertiesById(PropertiesId.DefendAdd), GetPropertiesById(PropertiesId.DefendPriorityMulti));
        }

        /// <summary>
        /// The skill's power in 1/10000 (its PVP power in a PVP battle, where one is set); 10000
        /// without a skill.
        /// </summary>
        public int GetSkillPower(ActiveSkill skill)
        {
            if (skill == null)
            {
                return 10000;
            }
            ConfActiveSkillInfo conf = skill.ConfActiveSkillInfo;
            // A PVP power of 0 counts as unset and falls back to the normal SkillPower.
            return (m_battle is PvpBattle && conf.PVPSkillPower != 0) ? conf.PVPSkillPower : conf.SkillPower;
        }

        #region Buffs

        /// <summary>
        /// FightFlag n is the bit 1 &lt;&lt; (n - 1) of a buff's FightFlags, as professions are in
        /// the friend buff's mask.
        /// </summary>
        internal static uint GetFightFlagBit(FightFlag fightFlag)
        {
            // For flag 3 this gives 1 << 2 = 4; the flag's value must be 1 to 32 for the shift to
            // mean a single bit.
            return 1u << ((int)fightFlag - 1);
        }

        public bool TestFightFlag(FightFlag fightFlag)
        {
            return TestFightFlag(GetFightFlagBit(fightFlag));
        }

        public bool TestFightFlag(uint fightFlagBitSet)
        {
            // This is true as soon as any one buff's own test passes for the given bit set.
            return m_bufList.Exists(buf => buf.TestFightFlag(fightFlagBitSet));
        }

        public FightBuf GetFirstBufByBufType(BufTemplateType bufType)
        {
            return m_bufList.Find(buf => buf.BufType == bufType);
        }

        public FightBuf GetFirstBufByBufId(int bufId)
        {
            return m_bufList.Find(buf => buf.BuffId == bufId);
        }

        public FightBuf GetFirstDebuf(bool onlyCanBeRemove)
        {
            return m_bufList.Find(buf => buf.IsDebuf && (!onlyCanBeRemove || buf.CanBeRemove));
        }

        public FightBuf GetFirstBufByFightFlag(uint fightFlagBitSet, bool onlyCanBeRemove)
        {
            return m_bufList.Find(buf => buf.TestFightFlag(fightFlagBitSet) && (!onlyCanBeRemove || buf.CanBeRemove));
        }

        /// <summary>
        /// Attaches a new buff of bufId unless the actor is dead or ignores one of its flags
        /// (StunIgnore..WeakIgnore, flags 6..10, ignore Stun..Weak, flags 1..5). A buff that
        /// replaces its kind drops the one already there.
        /// </summary>
        internal FightBuf AttachBuf(int bufId, FightActor srcActor, bool canBeRemove = true)
        {
            // A dead actor or the invalid id attaches nothing, and callers treat the null as a
            // no-op.
            if (IsDead || bufId == ConstDefine.BufIdInvalid)
            {
                return null;
            }
            FightBuf buf = FightBufFactory.CreateFightBuf(bufId, canBeRemove);
            if (buf == null)
            {
                return null;
            }
            // Example: a buff carrying flag 2 is refused while any current buff carries flag 7.
            for (int flag = (int)FightFlag.Stun; flag <= (int)FightFlag.Weak; flag++)
            {
                if (buf.TestFightFlag(GetFightFlagBit((FightFlag)flag)) && TestFightFlag((FightFlag)(flag + 5)))
                {
                    return null;
                }
            }
            // Only the first buff with the same id is dropped. When the new buff does not replace,
            // both stay in the list and stack.
            FightBuf oldBuf = GetFirstBufByBufId(bufId);
            if (oldBuf != null && buf.IsReplaceSameBuf)
            {
                DetachBuf(oldBuf);
            }
            // OnAttach runs before the buff is in the list and OnActive after, so OnActive already
            // sees it counted in this actor's stats.
            buf.OnAttach(this, m_battle, srcActor);
            m_bufList.Add(buf);
            buf.OnActive();
            return buf;
        }

        private void DetachBuf(FightBuf buf)
        {
            // OnDetach runs only if the buff was actually in the list, so detaching it twice has
            // no second effect.
            if (m_bufList.Remove(buf))
            {
                buf.OnDetach();
            }
        }

        public void OnProcessEventOnAttachBuf(FightActor srcActor, ActiveSkill skill, int bufId)
        {
            FightBuf buf = AttachBuf(bufId, srcActor);
            if (buf != null && Listener != null)
            {
                Listener.OnFightActorAttachBuf(this, skill, buf);
            }
        }

        public void OnProcessEventOnDetachBuf(FightActor srcActor, ActiveSkill skill, FightBuf buf)
        {
            // Permanent buffs and buffs already gone are ignored silently, with no listener
            // notice.
            if (!buf.CanBeRemove || !m_bufList.Contains(buf))
            {
                return;
            }
            DetachBuf(buf);
            if (Listener != null)
            {
                Listener.OnFightActorDetachBuf(this, skill, buf);
            }
        }

        public void OnProcessEventOnTryDetachBuf(FightActor srcActor, ActiveSkill skill, int bufId)
        {
            FightBuf buf = GetFirstBufByBufId(bufId);
            if (buf != null)
            {
                OnProcessEventOnDetachBuf(srcActor, skill, buf);
            }
        }

        internal void OnBufEventOnAttachBuf(FightBuf srcBuf, int bufId)
        {
            // The new buff takes the source buff's actor as its source, so a kill it causes is
            // credited to that actor.
            FightBuf buf = AttachBuf(bufId, srcBuf.SrcActor);
            if (buf != null && Listener != null)
            {
                Listener.OnFightActorAttachBufByBuf(this, buf);
            }
        }

        #endregion

        #region Hits and heals

        /// <summary>
        /// Others' hits do nothing while the actor has the Invisible (invincible) flag or casts a
        /// skill that makes it invincible; its own (a skill's cost) always count.
        /// </summary>
        private bool IsInvincible()
        {
            return TestFightFlag(FightFlag.Invisible) || (m_currSkill != null && !m_currSkill.IsSkillCastEnd && m_currSkill.IsInvincibleInCasting());
        }

        public void OnProcessEventOnHit(FightActor srcActor, ActiveSkill skill, int damage, bool isCritical)
        {
            if (IsDead)
            {
                return;
            }
            // Damage an actor deals to itself, such as a skill's cost, is applied even while
            // invincible.
            if (srcActor != this && IsInvincible())
            {
                damage = 0;
            }
            // CurrHP can go below zero here for a moment; Die resets it to 0.
            CurrHP -= damage;
            if (Listener != null)
            {
                Listener.OnFightActorOnHit(srcActor, this, skill, damage, isCritical);
            }
            // This fires even for a blocked hit of 0 damage, and it fires before a possible death.
            if (EventOnBeHit != null)
            {
                EventOnBeHit();
            }
            if (CurrHP <= 0)
            {
                Die(srcActor);
            }
        }

        internal void OnBufEventOnHit(FightBuf buf, int damage)
        {
            if (IsDead)
            {
                return;
            }
            // Buff damage is not reduced by invincibility.
            CurrHP -= damage;
            if (Listener != null)
            {
                Listener.OnFightActorOnHitByBuf(buf, damage);
            }
            if (CurrHP <= 0)
            {
                // The buff's source actor is credited with the kill.
                Die(buf.SrcActor);
            }
        }

        public void OnProcessEventOnDodge(FightActor srcActor, ActiveSkill skill)
        {
            if (Listener != null)
            {
                Listener.OnFightActorOnDodge(this, skill);
            }
        }

        public void OnProcessEventOnHeal(FightActor srcActor, ActiveSkill skill, int heal)
        {
            if (IsDead)
            {
                return;
            }
            // Example: CurrHP 900, MaxHP 1000, heal 300 leaves 1000, yet the listener is told 300,
            // the amount requested.
            CurrHP = Math.Min(MaxHP, CurrHP + heal);
            if (Listener != null)
            {
                Listener.OnFightActorOnHeal(srcActor, this, skill, heal);
            }
        }

        internal void OnBufEventOnHeal(FightBuf buf, int heal)
        {
            if (IsDead)
            {
                return;
            }
            CurrHP = Math.Min(MaxHP, CurrHP + heal);
            if (Listener != null)
            {
                Listener.OnFightActorOnHealByBuf(this, buf, heal);
            }
        }

        /// <summary>
        /// Stops what the actor does and pushes it distance away from the source along X (inside
        /// the grids), where it then lies for layDownTime ms.
        /// </summary>
        public void OnProcessEventOnKnockBack(FightActor srcActor, ActiveSkill skill, int distance, int layDownTime)
        {
            // Unlike damage, knockback is refused outright while invincible, even when the actor
            // is its own source.
            if (IsDead || IsInvincible())
            {
                return;
            }
            CancelSkills();
            // Example: X 100, DirectionOfX 1, distance 300 and GridXMax 350 give 400, which the
            // next line clamps to 350.
            int x = CurrLocation.X + Vector2D.DirectionOfX(srcActor.CurrLocation, CurrLocation) * distance;
            m_knockBackDestX = Math.Max(-BattleFieldDefine.GridXMax, Math.Min(BattleFieldDefine.GridXMax, x));
            m_layDownTime = layDownTime;
            SetState(StateId.KnockBack);
        }

        /// <summary>
        /// Only X changes: no bounds, no state change and no skill cancel.
        /// </summary>
        public void OnChargeMove(int x)
        {
            CurrLocation = new Vector2D(x, CurrLocation.Y);
        }

        private void Die(FightActor killer)
        {
            // Skills are cancelled and the state set to Dead before the battle is told, so its
            // handlers see a finished actor.
            CurrHP = 0;
            IsDead = true;
            CancelSkills();
            SetState(StateId.Dead);
            m_battle.OnFightActorDead(this, killer);
        }

        internal void OnFriendBeKill(FightActor killer, FightActor deadActor)
        {
            if (EventOnFriendBeKill != null)
            {
                EventOnFriendBeKill(killer, deadActor);
            }
        }

        internal void OnKill(FightActor deadActor)
        {
            KillCount++;
            if (EventOnKill != null)
            {
                EventOnKill(deadActor);
            }
        }

        internal void OnWaveStart()
        {
            if (EventOnWaveStart != null)
            {
                EventOnWaveStart();
            }
        }

        #endregion

        #region Tick, skills and moves

        private void SetState(StateId state)
        {
            // Re-entering the current state sends no leave or enter notice.
            if (State == state)
            {
                return;
            }
            StateId oldState = State;
            State = state;
            if (Listener != null)
            {
                Listener.OnFightActorStateLeave(this, oldState);
                Listener.OnFightActorStateEnter(this, state);
            }
        }

        /// <summary>
        /// One step: buff ticks and ends, then stun, knockback or the AI, then the skills' own ticks.
        /// </summary>
        internal void OnTick(int detalTime)
        {
            if (IsDead)
            {
                return;
            }
            // Handlers run before expired buffs are removed and before the dead check below.
            if (EventOnTick != null)
            {
                EventOnTick(detalTime);
            }
            // FindAll returns a separate list, so detaching inside this loop does not change the
            // list being enumerated.
            foreach (FightBuf buf in m_bufList.FindAll(elem => elem.IsLifeTimeEnd()))
            {
                DetachBuf(buf);
                if (Listener != null)
                {
                    Listener.OnFightActorDetachBufByTime(buf);
                }
            }
            // This is checked again because the event handlers, OnDetach and the listener above
            // run outside code that may have ended the actor.
            if (IsDead)
            {
                return;
            }
            // Stun wins over knockback and the AI, and it cancels skills on every tick while the
            // flag lasts.
            if (TestFightFlag(FightFlag.Stun))
            {
                CancelSkills();
                SetState(StateId.Stun);
            }
            else if (State == StateId.KnockBack)
            {
                TickKnockBack(detalTime);
            }
            else if (!IsBusy && m_actorAI != null)
            {
                m_actorAI.OnTick(detalTime);
            }
            // Whichever branch ran above, each skill that has not ended gets its tick.
            foreach (ActiveSkill skill in new ActiveSkill[] { m_normalSkill, m_meleeSkill, m_activeSkill })
            {
                if (skill != null && !skill.IsSkillEnd)
                {
                    skill.OnTick(detalTime);
                }
            }
            // && binds tighter than ||. The actor goes back to Idle when a cast has ended, or when
            // a stun state remains after its flag is gone.
            if ((State == StateId.CastSkill && !IsBusy) || State == StateId.Stun && !TestFightFlag(FightFlag.Stun))
            {
                SetState(StateId.Idle);
            }
        }

        private void TickKnockBack(int detalTime)
        {
            // The actor slides to the target X at KnockBackSpeed, then counts down the lay-down
            // time, then turns Idle; the AI is not ticked meanwhile.
            if (CurrLocation.X != m_knockBackDestX)
            {
                CurrLocation = Vector2D.InterpolateInX(CurrLocation, m_knockBackDestX, Formula.GetConst(ConfigableConstId.KnockBackSpeed), detalTime);
            }
            else if (m_layDownTime > 0)
            {
                m_layDownTime -= detalTime;
            }
            else
            {
                SetState(StateId.Idle);
            }
        }

        /// <summary>
        /// True while a skill's own moves still run (until its cast ends).
        /// </summary>
        public bool IsBusy
        {
            get { return m_currSkill != null && !m_currSkill.IsSkillCastEnd; }
        }

        internal void CancelSkills()
        {
            // Every unfinished skill is cancelled, not only m_currSkill, before the current skill
            // is cleared.
            foreach (ActiveSkill skill in new ActiveSkill[] { m_normalSkill, m_meleeSkill, m_activeSkill })
            {
                if (skill != null && !skill.IsSkillEnd)
                {
                    skill.OnCancel();
                }
            }
            m_currSkill = null;
        }

        internal bool CastSkill(ActiveSkill skill, FightActor preferTarget)
        {
            // The skill's OnStart may refuse; then nothing changes, and the cooldown and state are
            // untouched.
            if (skill == null || IsBusy || !skill.OnStart(BattleFieldDefine.TeamDirections[TeamId], preferTarget))
            {
                return false;
            }
            m_currSkill = skill;
            // Example: CurrTime 5000 and a normal attack CD of 1200 make the next normal skill
            // ready at 6200. Active casts leave this time alone.
            if (skill != m_activeSkill)
            {
                m_nextNormalSkillTime = m_battle.CurrTime + (skill.ConfActiveSkillInfo.SkillType == ActiveSkillType.Heal ? CalcNormalHealCD() : CalcNormalAttackCD());
            }
            // The state becomes CastSkill before the battle and listener hear of the cast.
            SetState(StateId.CastSkill);
            m_battle.OnFightActorSkillCast(this, skill);
            if (Listener != null)
            {
                Listener.OnFightActorSkillCast(this, skill);
            }
            return true;
        }

        /// <summary>
        /// Casts the active skill now when it has a target, stopping a normal attack underway.
        /// </summary>
        internal bool CastActiveSkill()
        {
            // Stun and KnockBack are tested by state, and an active skill with nothing to hit is
            // not started.
            if (IsDead || State == StateId.Stun || State == StateId.KnockBack || m_activeSkill == null || !m_activeSkill.TargetCtxx.CheckHasTarget())
            {
                return false;
            }
            // Only a normal or melee cast is interrupted. If the active skill itself is still
            // casting, CastSkill below returns false.
            if (IsBusy && m_currSkill != m_activeSkill)
            {
                CancelSkills();
            }
            return CastSkill(m_activeSkill, PreferTarget);
        }

        internal bool IsNormalSkillReady
        {
            get { return m_battle.CurrTime >= m_nextNormalSkillTime; }
        }

        /// <summary>
        /// The normal (or, with an enemy close, the shooter's melee) skill that has something to
        /// hit now; a heal only when a friend in reach is hurt. Null when none has.
        /// </summary>
        internal ActiveSkill GetUsableNormalSkill()
        {
            // The melee skill wins whenever it has a target, unless the normal skill is a heal
            // with a hurt friend in reach.
            if (m_meleeSkill != null && m_meleeSkill.TargetCtxx.CheckHasTarget())
            {
                if (m_normalSkill == null || m_normalSkill.ConfActiveSkillInfo.SkillType != ActiveSkillType.Heal || !HasHurtTarget(m_normalSkill))
                {
                    return m_meleeSkill;
                }
            }
            if (m_normalSkill == null || !m_normalSkill.TargetCtxx.CheckHasTarget())
            {
                return null;
            }
            if (m_normalSkill.ConfActiveSkillInfo.SkillType == ActiveSkillType.Heal && !HasHurtTarget(m_normalSkill))
            {
                return null;
            }
            return m_normalSkill;
        }

        internal static bool HasHurtTarget(ActiveSkill skill)
        {
            // An actor counts as hurt when it is below its MaxHP at this moment.
            return skill.TargetCtxx.GetPossibleTargets().Exists(actor => actor.CurrHP < actor.MaxHP);
        }

        internal int MoveSpeed
        {
            get
            {
                // Example: a base speed of 200 with multipliers 0 and -5000 gives 200 * 5000 /
                // 10000 = 100. Multipliers summing below -10000 give 0.
                long multi = 10000 + GetPropertiesById(PropertiesId.MoveSpeedMultiInit) + GetPropertiesById(PropertiesId.MoveSpeedMulti);
                return (int)Math.Max(0, Formula.GetConst(ConfigableConstId.InitMoveSpeedUnitPerS) * multi / 10000);
            }
        }

        internal void MoveTo(Vector2D dest, int detalTime)
        {
            // This is the distance covered in detalTime ms; for example, speed 100 and 50 ms give
            // a step of 5.
            long step = (long)MoveSpeed * detalTime / 1000;
            long distance = Vector2D.Distance(CurrLocation, dest);
            // A destination within one step is taken exactly, so no rounding remainder is left.
            if (distance <= step)
            {
                CurrLocation = dest;
            }
            else
            {
                // Both axes advance by the same fraction step / distance, truncated toward zero.
                CurrLocation = new Vector2D(CurrLocation.X + (int)((dest.X - CurrLocation.X) * step / distance),
                    CurrLocation.Y + (int)((dest.Y - CurrLocation.Y) * step / distance));
            }
            // The distance is the one before the move, so the arriving tick still reports Move;
            // Idle comes only when the actor was already there.
            SetState(distance == 0 ? StateId.Idle : StateId.Move);
        }

        internal void StayIdle()
        {
            // SetState sends no notice when the actor is already Idle.
            SetState(StateId.Idle);
        }

        #endregion
    }
}
