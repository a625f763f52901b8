/*
 * Heals each living stored target and can strip buffs from it. It starts one casting process. On
 * that process's first hit, it computes a heal from the owner's and the target's properties and
 * delivers it. Then it removes either every debuff or the buffs matching a fight-flag bitset, and
 * finally attaches the skill's buffs and knock-back. Both dispel settings come from the first two
 * config parameters.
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
    /// heal skill
    ///    for heal target actor
    ///param 0: dispel fightflag bitset
    ///param 1: dispel all debuf
    ///cast 0: slash
    /// e.g. 35020
    /// </summary>
    ///
    internal class ActiveSkillHeal : ActiveSkill
    {
        /// <summary>
        /// A value of 0 turns off flag-based dispelling.
        /// </summary>
        private uint m_dispelFightFlagBitSet = (uint)0;
        private bool m_dispelAllDebuf = false;
        public ActiveSkillHeal(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle, int rangeMulti = 0)
            : base(confSkillInfo, ownerFightActor, battle, rangeMulti)
        {
            // Both parameters must be present; with fewer than two, the defaults stay and nothing
            // is dispelled. For example, ParamList {4, 0} sets the bitset to 4 and leaves
            // dispel-all off.
            if (m_confActiveSkillInfo.ParamList.Count >= 2)
            {
                m_dispelFightFlagBitSet = (uint)m_confActiveSkillInfo.ParamList[0];
                // Any nonzero value turns dispel-all on.
                m_dispelAllDebuf = m_confActiveSkillInfo.ParamList[1] == 0 ? false : true;
            }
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
            // Only the first hit event of the casting process runs the heal, so a process with
            // several hits heals once per cast.
            if(eventType == ProcessEventType.OnHit && index == 0)
            {
                OnCasttingProcessFirstTriger();
                List<FightActor> targetList = TargetCtxx.GetTargetsStored();
                foreach (FightActor target in targetList)
                {
                    // Dead targets get no heal, no dispel and no buffs, but they stay in the list.
                    if (target.IsDead)
                        continue;
                    // calc heal point
                    int heal = Formula.CalcHeal(m_ownerFightActor.CalcAttackFinal(),
                        m_ownerFightActor.GetPropertiesByIdWithTarget(PropertiesId.DamageAdd, target),
                        m_ownerFightActor.GetPropertiesById(PropertiesId.DamageMultiOnActiveSkill),
                        m_ownerFightActor.GetPropertiesByIdWithTarget(PropertiesId.HealMulti, target),
                        m_confActiveSkillInfo.IsActiveSkill, 
                        GetSkillPower(),
                        target.GetPropertiesById(PropertiesId.HealRecvMulti));
                    // The heal amount combines the owner's final attack, the target-specific
                    // DamageAdd and HealMulti, the active-skill damage multiplier, the skill power
                    // and the target's HealRecvMulti.
                    target.OnProcessEventOnHeal(m_ownerFightActor, this, heal);
                    // dispel buf
                    if (m_dispelAllDebuf)
                    {
                        // The loop asks for the first debuff again after each detach. It stops
                        // only when the query returns null, so each detach has to take that buff
                        // off the target.
                        FightBuf buf = target.GetFirstDebuf(true);
                        while (buf != null)
                        {
                            target.OnProcessEventOnDetachBuf(m_ownerFightActor, this, buf);
                            buf = target.GetFirstDebuf(true);
                        }
                    }
                    else if (m_dispelFightFlagBitSet != (uint)0)
                    {
                        // The same pattern is used here, matching any buff that the bitset
                        // selects.
                        FightBuf buf = target.GetFirstBufByFightFlag(m_dispelFightFlagBitSet, true);
                        while (buf != null)
                        {
                            target.OnProcessEventOnDetachBuf(m_ownerFightActor, this, buf);
                            buf = target.GetFirstBufByFightFlag(m_dispelFightFlagBitSet, true);
                        }
                    }
                    // attach buf and knock back
                    ExecuteAttachBufAndKnockBackWhenOnHit(target);
                }
            }
        }

        /// <summary>
        /// If the configured casting type is not in the list, the skill casts with the Heal
        /// process.
        /// </summary>
        protected override FightProcessType GetCastingProcessType()
        {
            FightProcessType processType = FightProcessType.Heal;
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
