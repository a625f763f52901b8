using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.BattleEvent;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Buf;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
    /// <summary>
    /// Implements a melee slash skill. OnStart takes the first stored target, decides once whether
    /// this cast is critical, and starts either the configured casting process or a SlashCritical
    /// process. OnHit events with index 0 or 1 then strike every stored target. Each target gets a
    /// hit roll, damage, a vampire heal for the owner, and buf attach or knockback, or a dodge
    /// event if the roll misses. The critical flag set at start is shared by all hits of that cast.
    /// Subclasses can reuse this flow by overriding the damage or event methods.
    /// </summary>
    public class ActiveSkillSlash : ActiveSkill
    {
        /// <summary>
        /// Set once in OnStart and read on every hit of the cast: it feeds damage, the hit event
        /// and the extra critical buf.
        /// </summary>
        protected bool m_isCritical;

        public ActiveSkillSlash(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle, int rangMulti = 0)
            : base(confSkillInfo, ownerFightActor, battle, rangMulti)
        {
        }

        public override bool OnStart(int direction, FightActor preferTarget = null)
        {
            if (!base.OnStart(direction, preferTarget))
            {
                return false;
            }

            // destActor is null when there are no stored targets, and it is used only as the
            // process's TargetActor.
            FightActor destActor = TargetCtxx.GetTargetsStored().Count == 0 ? null : TargetCtxx.GetTargetsStored()[0];
            // When IsActiveSkill() is true the cast is never critical; otherwise CalcIsCritical
            // rolls against the first target.
            m_isCritical = IsActiveSkill() ? false : CalcIsCritical(destActor);
            if (!m_isCritical)
            {
                ProcessBase castingProcess = CreateCastingProcess();
                castingProcess.TargetActor = destActor;
                castingProcess.SetupBeforeStart(m_direction);
                StartProcess(castingProcess);
            }
            else
            {   // 暴击
                ProcessSlashCritical process = ProcessFactory.CreateProcess(m_ownerFightActor, this, FightProcessType.SlashCritical, null) as ProcessSlashCritical;
                process.TargetActor = destActor;
                process.SetupBeforeStart(m_direction);
                StartProcess(process);
            }

            return true;
        }

        protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            // Only hit indices 0 and 1 deal damage. A process raising OnHit with indices 0, 1 and
            // 2 strikes each target twice, and only index 0 fires the first-trigger hook.
            if (eventType == ProcessEventType.OnHit && index <= 1)
            {
                if (index == 0)
                {
                    OnCasttingProcessFirstTriger();
                }

                List<FightActor> targets = TargetCtxx.GetTargetsStored();
                foreach (FightActor destActor in targets)
                {
                    // Active skills skip the hit roll and always land; otherwise a failed
                    // CalcIsHit produces a dodge event instead of damage.
                    if (IsActiveSkill() || CalcIsHit(destActor))
                    {
                        int damage = CalcSkillDamage(destActor, m_isCritical);
                        destActor.OnProcessEventOnHit(m_ownerFightActor, this, damage, m_isCritical);
                        // The heal is computed per target from that target's damage, so hitting
                        // three targets heals the owner three times.
                        ExecuteFightBufVampire(damage);
                        ExecuteAttachBufAndKnockBackWhenOnHit(destActor);
                    }
                    else
                    {
                        destActor.OnProcessEventOnDodge(m_ownerFightActor, this);
                    }
                }
            }
        }

        protected override int CalcSkillDamage(FightActor destActor, bool critical)
        {
            // 射手和治疗的近身攻击伤害减半
            if (m_ownerFightActor.ProfessionType == ProfessionType.Shooter || m_ownerFightActor.ProfessionType == ProfessionType.Healer)
            {
                // The FightFlag lets a shooter or healer skip the halving. Integer division
                // truncates, so a base damage of 101 becomes 50.
                if (!m_ownerFightActor.TestFightFlag(FightFlag.ShooterMeleeAttackMultiIgnore))
                {
                    return base.CalcSkillDamage(destActor, critical) / 2;
                }
            }
            return base.CalcSkillDamage(destActor, critical);
        }

        /// <summary>
        /// Heals the owner for a percentage of the damage just dealt, taken from the owner's first
        /// Vampire-type buf; it does nothing for active skills or when no such buf exists.
        /// </summary>
        private void ExecuteFightBufVampire(int damage)
        {
            if (IsActiveSkill())
            {
                return;
            }

            FightBufVampire buf = m_ownerFightActor.GetFirstBufByBufType(BufTemplateType.Vampire) as FightBufVampire;
            if (buf == null)
            {
                return;
            }
            int healPercent = buf.HealPercent;
            // Example: damage 250 with HealPercent 20 gives 250 * 20 / 100 = 50; multiplying
            // before dividing avoids losing the percentage to truncation.
            int healValue = damage * healPercent / 100;
            m_ownerFightActor.OnProcessEventOnHeal(m_ownerFightActor, this, healValue);
        }

        protected override void ExecuteAttachBufAndKnockBackWhenOnHit(FightActor destActor)
        {
            // 暴击时额外给目标挂载暴击Buf
            if (m_isCritical)
            {
                // The critical buf is attached before the base attach and knockback step runs.
                ExecuteFightBufAttachBuf2TargetOnCritcalAttack(destActor);
            }

            base.ExecuteAttachBufAndKnockBackWhenOnHit(destActor);
        }

        /// <summary>
        /// 取配置的施法过程类型，不支持的类型取默认的Slash
        /// </summary>
        protected override FightProcessType GetCastingProcessType()
        {
            // Any configured type not listed, such as Sing, falls back to Slash.
            FightProcessType result = FightProcessType.Slash;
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
                case FightProcessType.SlashTwice:
                    result = m_confActiveSkillInfo.CastingProcessType;
                    break;
                default:
                    break;     // 其他施法过程类型取默认
            }
            return result;
        }
    }
}
