/*
 * Runs one skill cast by a fight actor: it charges the skill cost, picks targets, starts processes
 * and tracks them until both the cast and the whole skill are over. OnStart pays the cost through
 * the battle and, unless a subclass opts out, has the nested TargetCtx compute and store targets.
 * Processes started through StartProcess go either into a local list ticked by OnTick or into a
 * global list that is also registered with the battle, and the ProcessSource callbacks move them
 * out as they end. The cast ends when the local list empties, and the skill ends when both lists
 * are empty, which clears the stored targets. The hit, critical, damage and buf helpers draw from
 * the battle's shared Random and read owner and target properties.
 */
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
    /// <summary>
    /// Base skill whose subclasses start processes and use the protected helpers. IsSkillCastEnd
    /// and IsSkillEnd are both true while idle and both false right after a successful OnStart. The
    /// cast ends first, when no local process is left, and skill end forces both flags back to
    /// true.
    /// </summary>
    public class ActiveSkill : ProcessSource
    {
        /// <summary>
        /// Config row for this skill. Target shape, cost, buf, knockback and flags such as
        /// IsActiveSkill are all read from it.
        /// </summary>
        protected ConfActiveSkillInfo m_confActiveSkillInfo;
        protected FightActor m_ownerFightActor;
        protected BattleBase m_battle;
        /// <summary>
        /// Optional target given to OnStart. TargetCtx reads it directly for the Single target
        /// type, and it is cleared at skill end.
        /// </summary>
        protected FightActor m_preferTarget;
        protected int m_direction;
        /// <summary>
        /// Created once per skill and reused by every cast. Its stored target list lasts until it
        /// is recomputed or the skill ends.
        /// </summary>
        protected TargetCtx m_targetCtx;

        /// <summary>
        /// Local processes. OnTick ticks them, and the cast counts as running while this list is
        /// not empty.
        /// </summary>
        protected List<ProcessBase> m_processList = new List<ProcessBase>();
        /// <summary>
        /// Local processes that reported their end. Removal waits until OnTick has finished its
        /// indexed loop, so m_processList does not shrink while a process ends inside its own tick.
        /// </summary>
        protected List<ProcessBase> m_endedProcessList = new List<ProcessBase>();


        /// <summary>
        /// Global processes. They are not ticked here, they are registered with the battle when
        /// they start, and they are removed from both places when they end.
        /// </summary>
        protected List<ProcessBase> m_globalProcessList = new List<ProcessBase>();

        /// <summary>
        /// rangeMulti goes to TargetCtx, which scales radii by it in ten-thousandths. Both flags
        /// start true so that the first OnStart is not refused.
        /// </summary>
        public ActiveSkill(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle, int rangeMulti = 0)
        {
            m_confActiveSkillInfo = confSkillInfo;
            m_ownerFightActor = ownerFightActor;
            m_battle = battle;
            IsSkillCastEnd = true;
            IsSkillEnd = true;
            m_targetCtx = new TargetCtx(this, confSkillInfo, ownerFightActor, battle, rangeMulti);
        }

        /// <summary>
        /// The explicit interface members forward to protected virtual methods so subclasses can
        /// override the handling.
        /// </summary>
        void ProcessSource.OnProcessStart(ProcessBase process)
        {
            OnProcessStart(process);
        }

        void ProcessSource.OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            OnProcessEvent(process, eventType, index);
        }

        /// <summary>
        /// Listener exceptions are caught and logged, so a failing listener does not stop the list
        /// bookkeeping below. A global process is settled at once and can end the skill here. A
        /// local process is only queued for OnTick.
        /// </summary>
        void ProcessSource.OnProcessEnd(ProcessBase process)
        {
            //通知开始Process结束
            if (m_battle.Listener != null)
            {
                try
                {
                    m_battle.Listener.OnFightActorProcessEnd(m_ownerFightActor, process);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.ToString());
                }
            }

            //时间结束的逻辑放到update处理，不在这里处理，有效率问题
            if (process.IsGlobal())
            {
                // Remove returns false for a process that is not in the list, for example after
                // OnCancel has cleared it. In that case deregistration and the end check are
                // skipped, so each global process is settled only once.
                if (m_globalProcessList.Remove(process))
                {
                    m_ownerFightActor.Battle.RemoveGlobalProcess(process);
                    // OnSkillEnd sets both flags to true. A skill whose cast already ended and
                    // which only waited on this global process finishes here rather than in a
                    // tick.
                    if (m_processList.Count == 0 && m_globalProcessList.Count == 0)
                    {
                        OnSkillEnd();
                    }
                }
            }
            else
            {
                m_endedProcessList.Add(process);
            }
        }

        /// <summary>
        /// Only notifies the listener. The lists are left alone, because OnCancel clears them
        /// itself.
        /// </summary>
        void ProcessSource.OnProcessCancel(ProcessBase process)
        {
            //通知Process取消
            if (m_battle.Listener != null)
            {
                try
                {
                    m_battle.Listener.OnFightActorProcessCancel(m_ownerFightActor, process);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Returns false when the start is refused. True means the cost was paid and, by default,
        /// targets were computed. Processes are started afterwards by the caller or an override.
        /// </summary>
        public virtual bool OnStart(int direction, FightActor preferTarget = null)
        {
            return ActiveSkillOnStartImpl(direction, preferTarget);
        }

        /// <summary>
        /// The cast-end check runs before the cost is paid, so a refused recast costs nothing. The
        /// flags change only after payment succeeds, so a failed payment leaves the skill idle.
        /// </summary>
        protected bool ActiveSkillOnStartImpl(int direction, FightActor preferTarget = null)
        {
            Debug.WriteLine(String.Format("Skill={0}:{1} OnStart Owner={2} ActorId={3}", m_confActiveSkillInfo.SkillType, m_confActiveSkillInfo.SkillName, m_ownerFightActor.Name, m_ownerFightActor.ActorId), "SKILL");
            //如果还没有CastEnd（即播放了StartProcess）则不允许重新释放技能
            if (IsSkillCastEnd == false)
            {
                return false;
            }
            if (DecreaseSkillBall() == false)
            {
                return false;
            }
            IsSkillCastEnd = false;
            IsSkillEnd = false;
            // The preferred target must be stored before CalcTargets, because the Single target
            // type reads it.
            m_preferTarget = preferTarget;
            m_direction = direction;
            if (NeedCalcTargetCtx()) m_targetCtx.CalcTargets();
            return true;
        }

        /// <summary>
        /// Cancels every process in both lists, empties both lists and ends the skill.
        /// m_endedProcessList is left as it is.
        /// </summary>
        public virtual void OnCancel()
        {
            foreach (var process in m_processList)
            {
                process.OnCancel();
            }
            m_processList.Clear();
            foreach (var process in m_globalProcessList)
            {
                process.OnCancel();
            }
            m_globalProcessList.Clear();
            OnSkillEnd();
        }

        /// <summary>
        /// detalTime is passed to each process unchanged. The loop re-reads Count on every pass, so
        /// a process started during a tick through StartProcess is also ticked in the same pass.
        /// </summary>
        public virtual void OnTick(int detalTime)
        {
            for (int i = 0; i < m_processList.Count; i++)
            {
                m_processList[i].OnTick(detalTime);
            }
            //删除结束的流程
            while (m_endedProcessList.Count != 0)
            {
                // Takes entries from the front one at a time. List.Remove drops only the first
                // matching entry from m_processList.
                var process = m_endedProcessList[0];
                m_processList.Remove(process);
                m_endedProcessList.RemoveAt(0);
            }
            //processList为空才算CastEnd
            if (m_processList.Count == 0)
            {
                // OnSkillCastEnd ignores repeated calls, so calling it on every tick while the
                // list stays empty is harmless.
                OnSkillCastEnd();
            }
            if (m_processList.Count == 0 && m_globalProcessList.Count == 0)
            {
                OnSkillEnd();
            }
        }

        /// <summary>
        /// The guard makes only the first call after a start take effect. Overrides that react to
        /// cast end need the same check.
        /// </summary>
        protected virtual void OnSkillCastEnd()
        {
            if (IsSkillCastEnd)
            {
                return;
            }
            IsSkillCastEnd = true;
        }

        /// <summary>
        /// Resets the per-cast state so that the next OnStart begins fresh. It also forces
        /// IsSkillCastEnd to true, covering a cancel that happens mid-cast.
        /// </summary>
        protected virtual void OnSkillEnd()
        {
            if (IsSkillEnd)
            {
                return;
            }
            m_direction = 0;
            m_preferTarget = null;
            m_targetCtx.ClearTargetsStored();
            IsSkillEnd = true;
            IsSkillCastEnd = true;
        }

        /// <summary>
        /// Default hook behaviour runs the self-buf trigger, which has an effect only for active
        /// skills.
        /// </summary>
        protected virtual void OnCasttingProcessFirstTriger()
        {
            //fightBuf主动技能后释放技能
            ExecuteFightBufAttachBuf2SelfOnActiveSkill();
        }

        /// <summary>
        /// The exception is thrown before the listener is told and before any global registration.
        /// Global processes are still allowed after cast end because they may outlive the cast.
        /// </summary>
        protected virtual void OnProcessStart(ProcessBase process)
        {
            //技能释放结束后，不允许使用local流程
            if (IsSkillCastEnd && !process.IsGlobal())
            {
                throw new LocalProcessWhenSkillCastEndException(string.Empty, process, this);
            }
            //通知开始Process
            if (m_battle.Listener != null)
            {
                try
                {
                    m_battle.Listener.OnFightActorProcessStart(m_ownerFightActor, process);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.ToString());
                }
            }
            // Registers the process with the battle. The ProcessSource OnProcessEnd handler
            // deregisters it.
            if (process.IsGlobal())
            {
                m_battle.AddGlobalProcess(process);
            }
        }

        protected virtual void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
        }

        /// <summary>
        /// hitRate is in ten-thousandths. Next(10000) yields 0 to 9999, so a hitRate of 8500 hits
        /// on 85% of draws, 10000 or more always hits, and 0 or less never hits. Each call consumes
        /// one draw from the shared Random.
        /// </summary>
        protected bool CalcIsHit(FightActor destActor)
        {
            int hitRate = Formula.CalcHitRate(m_ownerFightActor.GetPropertiesByIdWithTarget(PropertiesId.HitAdd, destActor), destActor.GetPropertiesById(PropertiesId.DodgeAdd));
            return m_battle.Random.Next(10000) < hitRate;
        }

        /// <summary>
        /// The WithTarget getters let the owner's attack, damage add and damage multiplier depend
        /// on the target. The configured initial critical multiplier, the active-skill flag, the
        /// crit flag and the skill power are passed to Formula.CalcDamage together with the
        /// target's defence and received-damage modifiers.
        /// </summary>
        protected virtual int CalcSkillDamage(FightActor destActor, bool critical)
        {
            return Formula.CalcDamage(m_ownerFightActor.CalcAttackFinalWithTarget(destActor), m_ownerFightActor.GetPropertiesByIdWithTarget(PropertiesId.DamageAdd, destActor),
                                            m_ownerFightActor.GetPropertiesByIdWithTarget(PropertiesId.DamageMulti, destActor), m_ownerFightActor.GetPropertiesById(PropertiesId.DamageMultiOnActiveSkill), 
                                            m_ownerFightActor.GetPropertiesById(PropertiesId.CriticalDamageMulti), LogicDataHelper.ConfigDataLoader.
                                            GetConfigableConst(ConfigableConstId.InitCriticalDamageMulti).Value, m_confActiveSkillInfo.IsActiveSkill,
                critical, GetSkillPower(), destActor.CalcDefendFinal(), destActor.GetPropertiesById(PropertiesId.DamageRecvMuiti), destActor.GetPropertiesById(PropertiesId.DamageRecvMultiOnActiveSkill), destActor.GetPropertiesById(PropertiesId.DamageRecvAdd));
        }

        //获取技能攻击力倍率，带有角色修正
        protected virtual int GetSkillPower()
        {
            // The owner computes the power and receives this skill, so its own modifiers apply.
            return m_ownerFightActor.GetSkillPower(this);
        }

        /// <summary>
        /// Uses the same ten-thousandths scale and single draw as CalcIsHit. For example, a final
        /// rate of 2000 gives a 20% chance.
        /// </summary>
        protected bool CalcIsCritical(FightActor destActor)
        {
            int criticalRate = Formula.CalcCriticalFinal(m_ownerFightActor.GetPropertiesByIdWithTarget(PropertiesId.CriticalRate, destActor), m_ownerFightActor.GetPropertiesByIdWithTarget(PropertiesId.CriticalRateAdd, destActor));
            return m_battle.Random.Next(10000) < criticalRate;
        }

        /// <summary>
        /// Only the owner's first buf of this type is consulted. GetBufIdWithRate may return
        /// BufIdInvalid, and then nothing is attached. The owner is both the source and the
        /// receiver.
        /// </summary>
        protected void ExecuteFightBufAttachBuf2SelfOnActiveSkill()
        {
            if (!IsActiveSkill()) return;

            var destFightBuf = m_ownerFightActor.GetFirstBufByBufType(BufTemplateType.AttachBuf2SelfOnActiveSkill) as FightBufAttachBuf2SelfOnActiveSkill;
            if (destFightBuf == null)
            {
                return;
            }
            var bufId = destFightBuf.GetBufIdWithRate();
            if (bufId != ConstDefine.BufIdInvalid)
            {
                m_ownerFightActor.OnProcessEventOnAttachBuf(m_ownerFightActor, this, bufId);
            }
        }

        /// <summary>
        /// Acts only when the config marks the skill as not active. This method does no critical
        /// check itself, so the caller decides when it runs.
        /// </summary>
        protected void ExecuteFightBufAttachBuf2TargetOnCritcalAttack(FightActor destActor)
        {
            if (!IsActiveSkill())
            {
                var destFightBuf = m_ownerFightActor.GetFirstBufByBufType(BufTemplateType.AttachBuf2TargetOnCritcalAttack) as FightBufAttachBuf2TargetOnCritcalAttack;
                if (destFightBuf != null)
                {
                    var bufId = destFightBuf.GetBufIdWithRate();
                    if (bufId != ConstDefine.BufIdInvalid)
                    {
                        destActor.OnProcessEventOnAttachBuf(m_ownerFightActor, this, bufId);
                    }
                }
            }
        }

        /// <summary>
        /// Skips both active skills and heals, so a heal that is not an active skill never triggers
        /// the on-normal-attack buf.
        /// </summary>
        protected void ExecuteFightBufAttachBuf2TargetOnNormalAttack(FightActor destActor)
        {
            if (!IsActiveSkill() && ConfActiveSkillInfo.SkillType != ActiveSkillType.Heal)
            {
                var destFightBuf = m_ownerFightActor.GetFirstBufByBufType(BufTemplateType.AttachBuf2TargetOnNormalAttack) as FightBufAttachBuf2TargetOnNormalAttack;
                if (destFightBuf != null)
                {
                    var bufId = destFightBuf.GetBufIdWithRate();
                    if (bufId != ConstDefine.BufIdInvalid)
                    {
                        destActor.OnProcessEventOnAttachBuf(m_ownerFightActor, this, bufId);
                    }
                }
            }
        }

        /// <summary>
        /// This is the complement of the normal-attack trigger. For any one skill, at most one of
        /// the two target triggers can fire.
        /// </summary>
        protected void ExecuteFightBufAttachBuf2TargetOnActiveSkill(FightActor destActor)
        {
            if (IsActiveSkill()) // FightBufAttachBuf2TargetOnActiveSkill只有主动技能执行成功才触发
            {
                var destFightBuf = m_ownerFightActor.GetFirstBufByBufType(BufTemplateType.AttachBuf2TargetOnActiveSkill) as FightBufAttachBuf2TargetOnActiveSkill;
                if (destFightBuf != null)
                {
                    var bufId = destFightBuf.GetBufIdWithRate();
                    if (bufId != ConstDefine.BufIdInvalid)
                    {
                        destActor.OnProcessEventOnAttachBuf(m_ownerFightActor, this, bufId);
                    }
                }
            }
        }

        public bool IsActiveSkill()
        {
            return m_confActiveSkillInfo.IsActiveSkill;
        }

        public bool IsRangeSkill
        {
            get
            {
                return m_confActiveSkillInfo.IsRangeSkill;
            }
        }

        /// <summary>
        /// Charges the configured Cost to the owner through the battle, with the third argument
        /// false. A false result means the cost was not paid, and OnStart then refuses.
        /// </summary>
        protected bool DecreaseSkillBall()
        {
            return m_battle.DecreaseSkillBall(m_ownerFightActor, m_confActiveSkillInfo.Cost, false);
        }

        public bool IsInvincibleInCasting()
        {
            return m_confActiveSkillInfo.IsInvincibleInCasting;
        }

        /// <summary>
        /// Marks the process as global or local before starting it, which decides which list it
        /// joins.
        /// </summary>
        protected void StartProcess(ProcessBase process)
        {
            // The process is added to its list before OnStart runs. Any OnProcessStart or
            // OnProcessEnd callback fired from inside OnStart therefore sees the lists with
            // this process.
            if (process.IsGlobal())
            {
                m_globalProcessList.Add(process);
            }
            else
            {
                m_processList.Add(process);
            }
            process.OnStart();
        }

        /// <summary>
        /// The process type comes from a virtual method, so subclasses can swap the casting process
        /// without overriding this method.
        /// </summary>
        protected ProcessBase CreateCastingProcess()
        {
            return ProcessFactory.CreateProcess(m_ownerFightActor, this, GetCastingProcessType(), null);
        }


        protected virtual FightProcessType GetCastingProcessType()
        {
            return m_confActiveSkillInfo.CastingProcessType;
        }


        /// <summary>
        /// Override to return false when targets should not be computed during OnStart.
        /// </summary>
        protected virtual bool NeedCalcTargetCtx()
        {
            return true;
        }

        /// <summary>
        /// The two trigger helpers are exclusive by IsActiveSkill. The config buf draws from Random
        /// only when BufId is valid, because of short-circuit evaluation. BufAttachChance is in
        /// ten-thousandths, so 3000 attaches on 30% of hits. Knockback runs for any nonzero
        /// distance, including negative ones.
        /// </summary>
        protected virtual void ExecuteAttachBufAndKnockBackWhenOnHit(FightActor destActor)
        {
            ExecuteFightBufAttachBuf2TargetOnActiveSkill(destActor);
            ExecuteFightBufAttachBuf2TargetOnNormalAttack(destActor);

            if (m_confActiveSkillInfo.BufId != ConstDefine.BufIdInvalid && m_battle.Random.Next(10000) < m_confActiveSkillInfo.BufAttachChance)
            {
                destActor.OnProcessEventOnAttachBuf(m_ownerFightActor, this, m_confActiveSkillInfo.BufId);
            }
            if (m_confActiveSkillInfo.KnockbackDistance != 0)
            {
                destActor.OnProcessEventOnKnockBack(m_ownerFightActor, this, m_confActiveSkillInfo.KnockbackDistance, m_confActiveSkillInfo.KnockbackLayDownTime);
            }
        }

        public ConfActiveSkillInfo ConfActiveSkillInfo
        {
            get
            {
                return m_confActiveSkillInfo;
            }
        }

        public int Cost
        { 
            get
            { 
                return m_confActiveSkillInfo.Cost;
            }
        }

        /// <summary>
        /// Returns the skill's single shared context, so changes made through it persist across
        /// casts.
        /// </summary>
        public TargetCtx TargetCtxx
        {
            get
            {
                return m_targetCtx;
            }
        }

        /// <summary>
        /// Both flags are written only by this class and its subclasses. See the class comment for
        /// how they pair.
        /// </summary>
        public bool IsSkillCastEnd { get; protected set; }
        public bool IsSkillEnd { get; protected set; }

        /// <summary>
        /// Selects targets according to the config's target type. Check methods only report whether
        /// anything qualifies, CalcPossible methods fill a caller's list without sorting or
        /// clipping, and Calc methods fill the stored list and then sort and clip it.
        /// </summary>
        public class TargetCtx
        {

            protected ActiveSkill m_skill;
            protected ConfActiveSkillInfo m_confActiveSkillInfo;
            protected FightActor m_ownerFightActor;
            protected BattleBase m_battle;
            /// <summary>
            /// The stored result of CalcTargets. GetTargetsStored hands out this same instance.
            /// </summary>
            protected List<FightActor> m_targetList = new List<FightActor>();

            /// <summary>
            /// Battle time of the last computation. It starts at 0 and gates CalcTargets to one run
            /// per time value.
            /// </summary>
            private int m_lastCalcTargetCtxTime;
            /// <summary>
            /// Radius scale in ten-thousandths that GetRadius adds. 0 disables it.
            /// </summary>
            private int m_rangeMulti;
            public TargetCtx(ActiveSkill skill, ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle, int rangeMulti)
            {
                m_skill = skill;
                m_confActiveSkillInfo = confSkillInfo;
                m_ownerFightActor = ownerFightActor;
                m_battle = battle;
                m_rangeMulti = rangeMulti;
            }

            /// <summary>
            /// includeInvisible and checkEnemyLocationXRange are used only by SelfOffsetRect. An
            /// unlisted target type yields false.
            /// </summary>
            public bool CheckHasTarget(bool includeInvisible = true, Vector2D? checkEnemyLocationXRange = null)
            {
                switch (m_confActiveSkillInfo.TargetType)
                {
                    case ActiveSkillTargetType.Self:
                        return CheckHasPossibleTargetsSelf();
                    case ActiveSkillTargetType.Single:
                        return CheckHasPossibleTargetsSingle();
                    case ActiveSkillTargetType.Roundness:
                        return CheckHasPossibleTargetsRoundness();
                    case ActiveSkillTargetType.SelfOffsetRect:
                        return CheckHasPossibleTargetsSelfOffsetRect(includeInvisible, checkEnemyLocationXRange);
                    case ActiveSkillTargetType.WorldOffsetRect:
                        return CheckHasPossibleTargetsWorldOffsetRect();
                    case ActiveSkillTargetType.All:
                        return CheckHasPossibleTargetsAll();
                }
                return false;
            }

            /// <summary>
            /// Builds a fresh list on each call, without sorting, clipping or storing it. For
            /// Single, a preferred target in reach is still the only entry.
            /// </summary>
            public List<FightActor> GetPossibleTargets()
            {
                List<FightActor> targetList = new List<FightActor>();
                switch (m_confActiveSkillInfo.TargetType)
                {
                    case ActiveSkillTargetType.Self:
                        CalcPossibleTargetsSelf(targetList);
                        break;
                    case ActiveSkillTargetType.Single:
                        CalcPossibleTargetsSingle(targetList);
                        break;
                    case ActiveSkillTargetType.Roundness:
                        CalcPossibleTargetsRoundness(targetList);
                        break;
                    case ActiveSkillTargetType.SelfOffsetRect:
                        CalcPossibleTargetsSelfOffsetRect(targetList);
                        break;
                    case ActiveSkillTargetType.WorldOffsetRect:
                        CalcPossibleTargetsWorldOffsetRect(targetList);
                        break;
                    case ActiveSkillTargetType.All:
                        CalcPossibleTargetsAll(targetList);
                        break;
                }
                return targetList;
            }

            /// <summary>
            /// Runs only when CurrTime has moved past the last computation time. A second call at
            /// the same time keeps the existing list. The list is cleared before filling, so
            /// entries never duplicate.
            /// </summary>
            public void CalcTargets()
            {
                if (m_lastCalcTargetCtxTime >= m_battle.CurrTime) return;
                m_lastCalcTargetCtxTime = m_battle.CurrTime;
                if (m_targetList.Count != 0)
                    ClearTargetsStored();
                switch (m_confActiveSkillInfo.TargetType)
                {
                    case ActiveSkillTargetType.Self:
                        CalcTargetsSelf();
                        break;
                    case ActiveSkillTargetType.Single:
                        CalcTargetsSingle();
                        break;
                    case ActiveSkillTargetType.Roundness:
                        CalcTargetsRoundness();
                        break;
                    case ActiveSkillTargetType.SelfOffsetRect:
                        CalcTargetsSelfOffsetRect();
                        break;
                    case ActiveSkillTargetType.WorldOffsetRect:
                        CalcTargetsWorldOffsetRect();
                        break;
                    case ActiveSkillTargetType.All:
                        CalcTargetsAll();
                        break;
                }
            }

            /// <summary>
            /// Uses the same time check as CalcTargets, and CalcTargets clears again itself, so
            /// calling this gives the same result as calling CalcTargets.
            /// </summary>
            public void RecalcTargets()
            {
                if (m_lastCalcTargetCtxTime < m_battle.CurrTime)
                {
                    this.ClearTargetsStored();
                    this.CalcTargets();
                }
            }

            private void CalcTargetsSelf()
            {
                if (!m_ownerFightActor.IsDead)
                    m_targetList.Add(m_ownerFightActor);
            }

            /// <summary>
            /// The preferred target wins when the owner-to-target distance is strictly below the
            /// radius plus the target's collision radius. For example, a radius of 300 and a
            /// collision radius of 50 accept 340 but reject 350. The fallback search counts a
            /// distance of exactly 350 as inside.
            /// </summary>
            private void CalcTargetsSingle()
            {
                //如果有优先目标，直接选择优先目标
                if (m_skill.m_preferTarget != null && !m_skill.m_preferTarget.IsDead)
                {
                    int distance = Vector2D.Distance(m_skill.m_preferTarget.CurrLocation, m_ownerFightActor.CurrLocation);
                    if (distance < (GetRadius() + m_skill.m_preferTarget.CollisionRadius))
                    {
                        m_targetList.Add(m_skill.m_preferTarget);
                        return;
                    }
                }
                //否则遵从排序选择最优目标
                GetFightActorInRadius(GetRadius(), m_targetList, m_confActiveSkillInfo.Target2Friend);
                // Sorting comes before clipping, so TargetCountMax keeps the front entries of the
                // chosen order.
                SortTargetList(m_targetList);
                ClipTargetList(m_targetList);
            }

            private void CalcTargetsRoundness()
            {
                GetFightActorInRadius(GetRadius(), m_targetList, m_confActiveSkillInfo.Target2Friend);
                SortTargetList(m_targetList);
                ClipTargetList(m_targetList);
            }

            private void CalcTargetsSelfOffsetRect()
            {
                // Vector2D is a value type, since it is used as Vector2D?, so this copy can be
                // shifted without moving the owner. The X shift is TargetParam1 times the
                // multiplier looked up for the owner's team. TargetParam2 and TargetParam3 are the
                // rectangle's x and y sizes.
                var newCenter = m_ownerFightActor.CurrLocation;
                newCenter.X += m_confActiveSkillInfo.TargetParam1 * BattleFieldDefine.TeamDirections[m_ownerFightActor.TeamId];
                GetFightActorInRect(newCenter, m_confActiveSkillInfo.TargetParam2, m_confActiveSkillInfo.TargetParam3, m_targetList, m_confActiveSkillInfo.Target2Friend);
                SortTargetList(m_targetList);
                ClipTargetList(m_targetList);
            }

            private void CalcTargetsWorldOffsetRect()
            {
                // The centre does not depend on the owner's position. X is TargetParam1 times the
                // team multiplier, and Y stays at its default value.
                var newCenter = new Vector2D() { X = m_confActiveSkillInfo.TargetParam1 * BattleFieldDefine.TeamDirections[m_ownerFightActor.TeamId] };
                GetFightActorInRect(newCenter, m_confActiveSkillInfo.TargetParam2, m_confActiveSkillInfo.TargetParam3, m_targetList, m_confActiveSkillInfo.Target2Friend);
                SortTargetList(m_targetList);
                ClipTargetList(m_targetList);
            }

            /// <summary>
            /// Reuses the possible-target builder, so dead actors are excluded, and then sorts and
            /// clips the list.
            /// </summary>
            private void CalcTargetsAll()
            {
                CalcPossibleTargetsAll(m_targetList);
                SortTargetList(m_targetList);
                ClipTargetList(m_targetList);
            }

            private void CalcPossibleTargetsSelf(List<FightActor> targetList)
            {
                if (!m_ownerFightActor.IsDead)
                    targetList.Add(m_ownerFightActor);
            }

            private void CalcPossibleTargetsSingle(List<FightActor> targetList)
            {
                //如果有优先目标，直接选择优先目标
                if (m_skill.m_preferTarget != null && !m_skill.m_preferTarget.IsDead)
                {
                    int distance = Vector2D.Distance(m_skill.m_preferTarget.CurrLocation, m_ownerFightActor.CurrLocation);
                    if (distance < (GetRadius() + m_skill.m_preferTarget.CollisionRadius))
                    {
                        targetList.Add(m_skill.m_preferTarget);
                        return;
                    }
                }
                //否则遵从排序选择最优目标
                GetFightActorInRadius(GetRadius(), targetList, m_confActiveSkillInfo.Target2Friend);
            }

            private void CalcPossibleTargetsRoundness(List<FightActor> targetList)
            {
                GetFightActorInRadius(GetRadius(), targetList, m_confActiveSkillInfo.Target2Friend);
            }

            private void CalcPossibleTargetsSelfOffsetRect(List<FightActor> targetList)
            {
                var newCenter = m_ownerFightActor.CurrLocation;
                newCenter.X += m_confActiveSkillInfo.TargetParam1 * BattleFieldDefine.TeamDirections[m_ownerFightActor.TeamId];
                GetFightActorInRect(newCenter, m_confActiveSkillInfo.TargetParam2, m_confActiveSkillInfo.TargetParam3, targetList, m_confActiveSkillInfo.Target2Friend);
            }

            /// <summary>
            /// Picks teams through TeamId and EnemyTeamId, unlike the radius and rectangle helpers,
            /// which use TeamId ^ 1.
            /// </summary>
            private void CalcPossibleTargetsAll(List<FightActor> targetList)
            {
                if (m_confActiveSkillInfo.Target2Friend)
                {
                    foreach (var elem in m_battle.GetTeamActorList(m_ownerFightActor.TeamId))
                    {
                        if (elem.IsDead) continue;
                        targetList.Add(elem);
                    }
                }
                else
                {
                    foreach (var elem in m_battle.GetTeamActorList(m_ownerFightActor.EnemyTeamId))
                    {
                        if (elem.IsDead) continue;
                        targetList.Add(elem);
                    }
                }
            }

            private void CalcPossibleTargetsWorldOffsetRect(List<FightActor> targetList)
            {
                var newCenter = new Vector2D() { X = m_confActiveSkillInfo.TargetParam1 * BattleFieldDefine.TeamDirections[m_ownerFightActor.TeamId] };
                GetFightActorInRect(newCenter, m_confActiveSkillInfo.TargetParam2, m_confActiveSkillInfo.TargetParam3, targetList, m_confActiveSkillInfo.Target2Friend);
            }

            private bool CheckHasPossibleTargetsSelf()
            {
                return !(m_ownerFightActor.IsDead);
            }

            private bool CheckHasPossibleTargetsSingle()
            {
                //如果有优先目标，直接选择优先目标
                if (m_skill.m_preferTarget != null && !m_skill.m_preferTarget.IsDead)
                {
                    int distance = Vector2D.Distance(m_skill.m_preferTarget.CurrLocation, m_ownerFightActor.CurrLocation);
                    if (distance < (GetRadius() + m_skill.m_preferTarget.CollisionRadius))
                    {
                        return true;
                    }
                }
                return CheckFightActorInRadius(GetRadius(), m_confActiveSkillInfo.Target2Friend);
            }

            private bool CheckHasPossibleTargetsRoundness()
            {
                return CheckFightActorInRadius(GetRadius(), m_confActiveSkillInfo.Target2Friend);
            }

            /// <summary>
            /// Without a range, the call binds to the bool overload with onlyInGrids true. With a
            /// range, it binds to the X-range overload, which applies no grid filter.
            /// </summary>
            private bool CheckHasPossibleTargetsSelfOffsetRect(bool includeInvisible, Vector2D? checkEnemyLocationXRange)
            {
                var newCenter = m_ownerFightActor.CurrLocation;
                newCenter.X += m_confActiveSkillInfo.TargetParam1 * BattleFieldDefine.TeamDirections[m_ownerFightActor.TeamId];
                if (!checkEnemyLocationXRange.HasValue)
                    return CheckFightActorInRect(newCenter, m_confActiveSkillInfo.TargetParam2, m_confActiveSkillInfo.TargetParam3, m_confActiveSkillInfo.Target2Friend, includeInvisible, false, true);
                return CheckFightActorInRect(newCenter, m_confActiveSkillInfo.TargetParam2, m_confActiveSkillInfo.TargetParam3, m_confActiveSkillInfo.Target2Friend, includeInvisible, false, checkEnemyLocationXRange.Value);
            }

            /// <summary>
            /// Counts the team list without checking IsDead. A team made only of dead actors
            /// therefore reports true, while CalcPossibleTargetsAll would return nobody.
            /// </summary>
            private bool CheckHasPossibleTargetsAll()
            {
                if (m_confActiveSkillInfo.Target2Friend)
                {
                    return m_battle.GetTeamActorList(m_ownerFightActor.TeamId).Count > 0;
                }
                else
                {
                    return m_battle.GetTeamActorList(m_ownerFightActor.EnemyTeamId).Count > 0;
                }
            }

            private bool CheckHasPossibleTargetsWorldOffsetRect()
            {
                var newCenter = new Vector2D() { X = m_confActiveSkillInfo.TargetParam1 * BattleFieldDefine.TeamDirections[m_ownerFightActor.TeamId] };
                // The three false arguments bind to the bool overload, so invisible and dead
                // actors are excluded and no grid filter applies.
                return CheckFightActorInRect(newCenter, m_confActiveSkillInfo.TargetParam2, m_confActiveSkillInfo.TargetParam3, m_confActiveSkillInfo.Target2Friend, false, false, false);
            }

            /// <summary>
            /// The Random case swaps each index with a random index over the whole list and draws
            /// Count values from the shared battle Random. The sort type therefore affects later
            /// rolls. The distance sorts compare only the X distance from the owner.
            /// </summary>
            private void SortTargetList(List<FightActor> actorList)
            {
                switch (m_confActiveSkillInfo.TargetSortType)
                {
                    case ActiveSkillTargetSortType.None:
                        break;
                    case ActiveSkillTargetSortType.Random:
                        for (int i = 0; i < actorList.Count; i++)
                        {
                            var exchangeIndex = m_battle.Random.Next(actorList.Count);
                            var elem = actorList[i];
                            actorList[i] = actorList[exchangeIndex];
                            actorList[exchangeIndex] = elem;
                        }
                        break;
                    case ActiveSkillTargetSortType.Near2Far:
                        actorList.Sort((a1, a2) =>
                        {
                            var distance1 = Math.Abs(m_ownerFightActor.CurrLocation.X - a1.CurrLocation.X);
                            var distance2 = Math.Abs(m_ownerFightActor.CurrLocation.X - a2.CurrLocation.X);
                            if (distance1 > distance2)
                            {
                                return 1;
                            }
                            if (distance1 < distance2)
                            {
                                return -1;
                            }
                            // A tie on distance falls back to ascending ActorId, which keeps the
                            // order deterministic when distances are equal.
                            return a1.ActorId - a2.ActorId;
                        });
                        break;
                    case ActiveSkillTargetSortType.Far2Near:
                        actorList.Sort((a1, a2) =>
                        {
                            var distance1 = Math.Abs(m_ownerFightActor.CurrLocation.X - a1.CurrLocation.X);
                            var distance2 = Math.Abs(m_ownerFightActor.CurrLocation.X - a2.CurrLocation.X);
                            if (distance1 > distance2)
                            {
                                return -1;
                            }
                            if (distance1 < distance2)
                            {
                                return 1;
                            }
                            // In far-to-near order, ties still go by ascending ActorId, not by
                            // descending ActorId.
                            return a1.ActorId - a2.ActorId;
                        });
                        break;
                    case ActiveSkillTargetSortType.HpPercentLow2High:
                        actorList.Sort((a1, a2) =>
                        {
                            // The ratio is in ten-thousandths with integer division. For example,
                            // 300 HP of 1200 gives 2500, so the lowest percentage comes first.
                            var hpRatio1 = a1.CurrHP * 10000 / a1.MaxHP;
                            var hpRatio2 = a2.CurrHP * 10000 / a2.MaxHP;
                            if (hpRatio1 > hpRatio2)
                            {
                                return 1;
                            }
                            if (hpRatio1 < hpRatio2)
                            {
                                return -1;
                            }
                            return a1.ActorId - a2.ActorId;
                        });
                        break;
                    // Any other sort type leaves the list in team-list order.
                    default:
                        break;
                }
            }

            private void ClipTargetList(List<FightActor> actorList)
            {
                // Keeps the first TargetCountMax entries. For example, with 5 entries and a
                // maximum of 3, RemoveRange(3, 2) drops the last two.
                if (actorList.Count > this.TargetCountMax)
                {
                    actorList.RemoveRange(TargetCountMax, actorList.Count - TargetCountMax);
                }
            }

            /// <summary>
            /// Returns the live list rather than a copy. Holders see later recomputation and the
            /// clear that happens at skill end.
            /// </summary>
            public List<FightActor> GetTargetsStored()
            {
                return m_targetList;
            }

            public void ClearTargetsStored()
            {
                m_targetList.Clear();
            }

            /// <summary>
            /// The base radius comes from the target type. Single and Roundness use TargetParam1,
            /// the rectangle types use half of TargetParam3, All uses int.MaxValue and every other
            /// type uses 0.
            /// </summary>
            public int GetRadius()
            {
                var radius = 0;

                switch (m_confActiveSkillInfo.TargetType)
                {
                    case ActiveSkillTargetType.Single:
                        radius = m_confActiveSkillInfo.TargetParam1;
                        break;
                    case ActiveSkillTargetType.Roundness:
                        radius = m_confActiveSkillInfo.TargetParam1;
                        break;
                    case ActiveSkillTargetType.SelfOffsetRect:
                        radius = m_confActiveSkillInfo.TargetParam3 / 2;
                        break;
                    case ActiveSkillTargetType.WorldOffsetRect:
                        radius = m_confActiveSkillInfo.TargetParam3 / 2;
                        break;
                    case ActiveSkillTargetType.All:
                        radius = int.MaxValue;
                        break;
                    default:
                        radius = 0;
                        break;

                }

                // All is excluded from scaling, so int.MaxValue is returned unchanged.
                if (m_rangeMulti != 0 && m_confActiveSkillInfo.TargetType != ActiveSkillTargetType.All)
                {
                    // The long arithmetic keeps radius times m_rangeMulti from overflowing. For
                    // example, a radius of 400 with 2500 gives 400 + 100 = 500, and with -5000 it
                    // gives 200.
                    radius = (int)((long)radius + (long)radius * m_rangeMulti / 10000L);
                }

                return radius;
            }

            private void GetFightActorInRadius(int radius, List<FightActor> actorList, bool target2Friend, bool includeDeadTarget = false)
            {
                // TeamId ^ 1 flips the lowest bit, mapping team 0 to 1 and team 1 to 0.
                var teamId = target2Friend ? m_ownerFightActor.TeamId : m_ownerFightActor.TeamId ^ 1;
                m_battle.GetTeamActorList(teamId).ForEach(elem =>
                {
                    var sumRadius = elem.CollisionRadius + radius;
                    if (includeDeadTarget || !elem.IsDead)
                    {
                        // An actor counts when its squared distance is within the squared sum of
                        // the actors' radii, boundary included. For example, a radius of 300 and a
                        // collision radius of 50 give a limit of 122500.
                        if (Vector2D.DistancePow(m_ownerFightActor.CurrLocation, elem.CurrLocation) <= sumRadius * sumRadius)
                        {
                            actorList.Add(elem);
                        }
                    }
                });
            }

            private bool CheckFightActorInRadius(int radius, bool target2Friend, bool includeDeadTarget = false)
            {
                var teamId = target2Friend ? m_ownerFightActor.TeamId : m_ownerFightActor.TeamId ^ 1;
                var result = false;
                m_battle.GetTeamActorList(teamId).ForEach(elem =>
                {
                    var sumRadius = elem.CollisionRadius + radius;
                    if (includeDeadTarget || !elem.IsDead)
                    {
                        if (Vector2D.DistancePow(m_ownerFightActor.CurrLocation, elem.CurrLocation) <= sumRadius * sumRadius)
                        {
                            result = true;
                            return;
                        }
                    }
                });
                return result;
            }

            private void GetFightActorInRect(Vector2D rectCenter, int xSize, int ySize, List<FightActor> actorList, bool target2Friend, bool includeDeadTarget = false)
            {
                var teamId = target2Friend ? m_ownerFightActor.TeamId : m_ownerFightActor.TeamId ^ 1;
                m_battle.GetTeamActorList(teamId).ForEach(elem =>
                {
                    if (includeDeadTarget || !elem.IsDead)
                    {
                        var cp = elem.CurrLocation;
                        // The distance from the actor's centre to the rectangle edge along each
                        // axis is clamped to 0 inside the rectangle. Values are scaled by 10 so
                        // that half of an odd size keeps its .5. For example, with an x size of
                        // 200 at the origin, an actor at X 130 gives 1300 - 1000 = 300.
                        long ldx = Math.Max(Math.Abs(cp.X - rectCenter.X) * 10 - xSize * 10 / 2, 0);
                        long ldy = Math.Max(Math.Abs(cp.Y - rectCenter.Y) * 10 - ySize * 10 / 2, 0);
                        long lraduis = elem.CollisionRadius * 10;
                        // This is a circle-overlap test against the rectangle. With ldx 300, ldy 0
                        // and a collision radius of 40 (400 scaled), 90000 <= 160000, so the actor
                        // is included.
                        if (ldx * ldx + ldy * ldy <= lraduis * lraduis)
                        {
                            actorList.Add(elem);
                        }
                    }
                });
            }

            /// <summary>
            /// Filters run in order: dead, then invisible, then outside the battlefield grids. Only
            /// then is the same overlap test as GetFightActorInRect applied.
            /// </summary>
            private bool CheckFightActorInRect(Vector2D rectCenter, int xSize, int ySize, bool target2Friend, bool includeInvisible, bool includeDeadTarget = false, bool onlyInGrids = false)
            {
                var teamId = target2Friend ? m_ownerFightActor.TeamId : m_ownerFightActor.TeamId ^ 1;
                var result = false;
                m_battle.GetTeamActorList(teamId).ForEach(elem =>
                {
                    if (includeDeadTarget || !elem.IsDead)
                    {
                        if (!includeInvisible && !elem.IsVisible())
                        {
                            return;
                        }
                        if (onlyInGrids && !BattleFieldDefine.IsLocationInGrids(elem.CurrLocation))
                        {
                            return;
                        }
                        var cp = elem.CurrLocation;
                        long ldx = Math.Max(Math.Abs(cp.X - rectCenter.X) * 10 - xSize * 10 / 2, 0);
                        long ldy = Math.Max(Math.Abs(cp.Y - rectCenter.Y) * 10 - ySize * 10 / 2, 0);
                        long lraduis = elem.CollisionRadius * 10;
                        if (ldx * ldx + ldy * ldy <= lraduis * lraduis)
                        {
                            result = true;
                            return;
                        }
                    }
                });
                return result;
            }

            /// <summary>
            /// The range's X is the minimum and its Y the maximum X of the actor, both inclusive.
            /// For example, with a range of (100, 500), an actor at X 600 is skipped. The caller
            /// shown passes a value.
            /// </summary>
            private bool CheckFightActorInRect(Vector2D rectCenter, int xSize, int ySize, bool target2Friend, bool includeInvisible, bool includeDeadTarget = false, Vector2D? checkEnemyLocationXRange = null)
            {
                var teamId = target2Friend ? m_ownerFightActor.TeamId : m_ownerFightActor.TeamId ^ 1;
                var result = false;
                m_battle.GetTeamActorList(teamId).ForEach(elem =>
                {
                    if (includeDeadTarget || !elem.IsDead)
                    {
                        if (!includeInvisible && !elem.IsVisible())
                        {
                            return;
                        }
                        if (elem.CurrLocation.X < checkEnemyLocationXRange.Value.X || elem.CurrLocation.X > checkEnemyLocationXRange.Value.Y)
                        {
                            return;
                        }
                        var cp = elem.CurrLocation;
                        long ldx = Math.Max(Math.Abs(cp.X - rectCenter.X) * 10 - xSize * 10 / 2, 0);
                        long ldy = Math.Max(Math.Abs(cp.Y - rectCenter.Y) * 10 - ySize * 10 / 2, 0);
                        long lraduis = elem.CollisionRadius * 10;
                        if (ldx * ldx + ldy * ldy <= lraduis * lraduis)
                        {
                            result = true;
                            return;
                        }
                    }
                });
                return result;
            }

            /// <summary>
            /// A configured maximum of 0 or less means no limit, so ClipTargetList never trims the
            /// list.
            /// </summary>
            public int TargetCountMax
            {
                get
                {
                    return m_confActiveSkillInfo.TargetCountMax <= 0 ? Int32.MaxValue : m_confActiveSkillInfo.TargetCountMax;
                }
            }
        }

    }
}
