/*
 * Applies the skill's buffs and knock-back to every stored target, without computing any damage
 * here. After the base start succeeds, it runs a single casting process. On that process's first
 * hit event, it fires the first-trigger hook and then handles each target in the stored target
 * list. The casting process type comes from config when it is one of the accepted kinds; otherwise
 * it falls back to CastMagic.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.Buf;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
    ///
    /// <summary>
    /// attach buf skill
    ///    for attach buf to target and all nearer up to targetmax actors
    /// cast: 0 cast buffer
    /// e.g. 35010
    /// </summary>
    ///
    internal class ActiveSkillAttachBuf : ActiveSkill
    {
        /// <summary>
        /// The trailing 0 is the value that the factory fills with a range multiplier for Slash and
        /// Heal skills; this skill always gets 0.
        /// </summary>
        public ActiveSkillAttachBuf(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle)
            : base(confSkillInfo, ownerFightActor, battle, 0)
        {
        }

        public override bool OnStart(int direction, FightActor preferTarget = null)
        {
            // If the base start refuses, no process is created, and the caller sees false.
            if (!base.OnStart(direction, preferTarget))
                return false;
            var p = CreateCastingProcess();
            p.SetupBeforeStart(m_direction);
            StartProcess(p);
            return true;
        }


        protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            // Only the hit event with index 0 is handled, so a casting process that reports
            // several hits still applies the buffs once per cast.
            if(eventType == ProcessEventType.OnHit && index == 0)
            {
                OnCasttingProcessFirstTriger();
                // The list is the one stored during the base start; when it is empty, only the
                // first-trigger hook runs.
                List<FightActor> targetList = TargetCtxx.GetTargetsStored();
                foreach (FightActor target in targetList)
                {
                    ExecuteAttachBufAndKnockBackWhenOnHit(target);
                }
            }
        }

        /// <summary>
        /// This is a whitelist of casting types. For example, a config value of Charge or
        /// ShootToSky is not listed, so the skill casts with CastMagic.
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
