/*
 * Runs a damaging magic skill in one or two stages. A casting process starts first. On its first
 * hit, if config defines a casting effect, a second CastingEffect process is started, and the
 * damage waits for that process's first hit. With no effect, each stored target takes damage
 * straight away. In both paths each target gets the skill damage, the on-hit event, and buffs and
 * knock-back, in that order.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
    ///
    /// <summary>
    /// magic skill
    ///    for nearest targetMax actors in radius
    ///cast 0: castmagic
    ///cast 1: castingeffect - now only global
    /// e.g. 35008
    /// </summary>
    ///
    internal class ActiveSkillMagic : ActiveSkill
    {
        public ActiveSkillMagic(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle)
            : base(confSkillInfo, ownerFightActor, battle, 0)
        {
        }


        public override bool OnStart(int direction, FightActor preferTarget = null)
        {
            if (!base.OnStart(direction, preferTarget))
                return false;
            var p = CreateCastingProcess();
            p.SetupBeforeStart(m_direction);
            StartProcess(p);
            return true;
        }

        protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            // GetCastingProcessType never returns CastingEffect, so this branch and the one below
            // never handle the same event.
            if (process.ProcessType == GetCastingProcessType() && eventType == ProcessEventType.OnHit && index == 0)
            {
                OnCasttingProcessFirstTriger();
                //hitted
                if (m_confActiveSkillInfo.CastingEffect != null)
                {
                    // The configured effect data is handed to the factory to build the process.
                    var p = ProcessFactory.CreateProcess(m_ownerFightActor, this, FightProcessType.CastingEffect, m_confActiveSkillInfo.CastingEffect) as ProcessCastingEffect;
                    p.SetupBeforeStart(m_direction);
                    // The global flag comes from config and is applied before the process starts.
                    if (m_confActiveSkillInfo.IsCastingEffectGlobal)
                    {
                        p.SetGlobal();
                    }
                    StartProcess(p);
                }
                else
                {
                    // With no casting effect configured, damage lands on the casting process's
                    // first hit.
                    List<FightActor> targetList = TargetCtxx.GetTargetsStored();
                    foreach (FightActor target in targetList)
                    {
                        //calc damage
                        int damage = CalcSkillDamage(target, false);
                        //on hit
                        target.OnProcessEventOnHit(m_ownerFightActor, this, damage, false);
                        //attch buf
                        ExecuteAttachBufAndKnockBackWhenOnHit(target);
                    }
                }
            }
            else if (process.ProcessType == FightProcessType.CastingEffect && eventType == ProcessEventType.OnHit && index == 0)
            {
                // The target list is read when the effect hits, so it is the stored list as it
                // stands at that moment.
                List<FightActor> targetList = TargetCtxx.GetTargetsStored();
                foreach (FightActor target in targetList)
                {
                    //calc damage
                    int damage = CalcSkillDamage(target, false);
                    //on hit
                    target.OnProcessEventOnHit(m_ownerFightActor, this, damage, false);
                    //attch buf
                    ExecuteAttachBufAndKnockBackWhenOnHit(target);
                }
            }
        }

        /// <summary>
        /// If the configured casting type is not in the list, the skill casts with CastMagic.
        /// </summary>
        protected override FightProcessType GetCastingProcessType()
        {
            FightProcessType processType = FightProcessType.CastMagic;
            switch (m_confActiveSkillInfo.CastingProcessType)
            {
                case FightProcessType.Slash:
                case FightProcessType.SlashCritical:
                case FightProcessType.MultiSlash:
                case FightProcessType.Shoot:
                case FightProcessType.ShootCritical:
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
