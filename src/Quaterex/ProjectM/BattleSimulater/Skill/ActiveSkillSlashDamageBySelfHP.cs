/*
 * Implements a slash variant whose damage and self-cost are fractions of the owner's MaxHP, in
 * ten-thousandths, read from the first two config parameters. It replaces the slash hit handling:
 * only OnHit index 0 acts, firing the first-trigger hook and hitting every stored target for the
 * same non-critical damage with no hit roll, vampire heal or profession halving. It then applies
 * buf attach and knockback, and finally hits the owner for the cost.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.BattleEvent;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
    class ActiveSkillSlashDamageBySelfHP : ActiveSkillSlash
    {
        protected int m_hpPercentOfDamage;
        protected int m_hpPercentOfCost;

        public ActiveSkillSlashDamageBySelfHP(ConfActiveSkillInfo confSkillInfo, FightActorNs.FightActor ownerFightActor, BattleBase battle)
            : base(confSkillInfo, ownerFightActor, battle)
        {
            m_hpPercentOfDamage = m_confActiveSkillInfo.ParamList[0];
            m_hpPercentOfCost = m_confActiveSkillInfo.ParamList[1];
        }

        protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            if (eventType == ProcessEventType.OnHit && index == 0)
            {
                OnCasttingProcessFirstTriger();

                // Example: MaxHP 8000 with cost parameter 500 gives 8000 * 500 / 10000 = 400.
                int costHP = m_ownerFightActor.MaxHP * m_hpPercentOfCost / 10000;
                List<FightActorNs.FightActor> targets = TargetCtxx.GetTargetsStored();
                foreach (FightActorNs.FightActor destActor in targets)
                {
                    // Example: MaxHP 8000 with damage parameter 1500 gives 1200 per target, the
                    // same for every target.
                    int damage = m_ownerFightActor.MaxHP * m_hpPercentOfDamage / 10000;
                    destActor.OnProcessEventOnHit(m_ownerFightActor, this, damage, false);
                    ExecuteAttachBufAndKnockBackWhenOnHit(destActor);
                }

                // The owner pays the cost once after all targets are struck, as a hit from itself,
                // and only when the cost is non-zero.
                if (costHP != 0)
                {
                    m_ownerFightActor.OnProcessEventOnHit(m_ownerFightActor, this, costHP, false);
                }
            }
        }
    }
}
