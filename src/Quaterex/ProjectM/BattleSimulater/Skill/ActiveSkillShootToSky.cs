/*
 * Rains a chain of falling objects on randomly chosen living targets. A casting process runs
 * first, and its first hit picks a target and starts a global FallingObjectEffect process owned by
 * that target. Each effect process's next event picks another target and starts the following
 * object. Its hit event damages the process's owner and applies buffs. The number of objects is
 * capped by the target context's TargetCountMax, and the counter is reset at each start. Targets
 * are drawn with replacement, so one actor can be struck more than once.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
    ///
    /// <summary>
    /// shoot to sky skill
    ///    for
    /// param 0: fallingobject count max
    /// cast 0: shoot to sky
    /// cast 1: falling effect
    /// e.g. 35007
    /// </summary>
    ///
    internal class ActiveSkillShootToSky : ActiveSkill
    {
        /// <summary>
        /// This is read from the target context once, at construction.
        /// </summary>
        protected int m_fallingObjCountMax;
        /// <summary>
        /// It counts the objects launched during the current cast and is advanced only by
        /// GetNextTarget.
        /// </summary>
        protected int m_fallingObjCountCurr;

        public ActiveSkillShootToSky(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle)
            : base(confSkillInfo, ownerFightActor, battle, 0)
        {
            m_fallingObjCountMax = TargetCtxx.TargetCountMax;
        }

        public override bool OnStart(int direction, FightActor preferTarget = null)
        {
            if (!base.OnStart(direction, preferTarget))
                return false;
            m_fallingObjCountCurr = 0;
            ProcessBase p = CreateCastingProcess();
            p.SetupBeforeStart(m_direction);
            StartProcess(p);
            return true;
        }


        protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            FightActor targetActor = null;
            if(process.ProcessType == GetCastingProcessType())
            {
                if(eventType == ProcessEventType.OnHit && index == 0)
                {
                    OnCasttingProcessFirstTriger();
                    // next
                    targetActor = GetNextTarget();
                    if (targetActor != null)
                    {
                        // The chosen target becomes the process's owner, which is how the later
                        // hit handler knows whom to damage.
                        ProcessFallingObjectEffect p = ProcessFactory.CreateProcess(targetActor, this, FightProcessType.FallingObjectEffect, m_confActiveSkillInfo.FallingObjectEffect) as ProcessFallingObjectEffect;
                        p.SetGlobal();
                        p.SetupBeforeStart(m_direction);
                        StartProcess(p); 
                    }
                }
            }
            else if(process.ProcessType == FightProcessType.FallingObjectEffect)
            {
                // The chain goes on as long as GetNextTarget returns an actor; a null ends it
                // without starting another object.
                if(eventType == ProcessEventType.OnNext && index == 0)
                {
                    // next
                    targetActor = GetNextTarget();
                    if (targetActor != null)
                    {
                        ProcessFallingObjectEffect p = ProcessFactory.CreateProcess(targetActor, this, FightProcessType.FallingObjectEffect, m_confActiveSkillInfo.FallingObjectEffect) as ProcessFallingObjectEffect;
                        p.SetGlobal();
                        p.SetupBeforeStart(m_direction);
                        StartProcess(p);
                    }  
                }
                else if(eventType == ProcessEventType.OnHit && index == 0)
                {
                    //calc damage
                    int damage = CalcSkillDamage(process.OwnerActor, false);
                    //执行onhit
                    process.OwnerActor.OnProcessEventOnHit(m_ownerFightActor, this, damage, false);
                    //执行挂task
                    ExecuteAttachBufAndKnockBackWhenOnHit(process.OwnerActor);
                }
            }
        }

        /// <summary>
        /// Returns null once the cap is reached or when no stored target is alive. Otherwise it
        /// picks one living target at random and counts it. For example, with a cap of 3 and two
        /// living targets, three picks are made, and the same actor may come up more than once.
        /// </summary>
        protected FightActor GetNextTarget()
        {
            if (m_fallingObjCountCurr >= m_fallingObjCountMax)
                return null;
            // FindAll builds a new list each call, so actors that died since the last pick are
            // left out.
            List<FightActor> targetList = TargetCtxx.GetTargetsStored().FindAll(elem => !elem.IsDead);
            
            if (targetList.Count == 0)
                return null;
            // The index comes from the battle's own Random, applied to the count of living
            // targets.
            FightActor target = targetList[m_battle.Random.Next(targetList.Count)];
            m_fallingObjCountCurr++;
            return target;
        }

        /// <summary>
        /// Unlike the other skills, ShootToSky is an accepted casting type here and is also the
        /// fallback.
        /// </summary>
        protected override FightProcessType GetCastingProcessType()
        {
            FightProcessType processType = FightProcessType.ShootToSky;
            switch (m_confActiveSkillInfo.CastingProcessType)
            {
                case FightProcessType.Slash:
                case FightProcessType.SlashCritical:
                case FightProcessType.MultiSlash:
                case FightProcessType.Shoot:
                case FightProcessType.ShootCritical:
                case FightProcessType.ShootToSky:
                case FightProcessType.CastMagic:
                case FightProcessType.Heal:
                case FightProcessType.PowerMeleeAttack:
                case FightProcessType.PowerRangeAttack:
                    processType = m_confActiveSkillInfo.CastingProcessType;
                    break;
                default:
                    break;
            }
            return processType;
        }
    }
}
