/*
 * Slash action under its own type, so OnStart loads the PowerMeleeAttack data; it keeps the
 * single-OnHit data rule.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	class ProcessPowerMeleeAttack : ProcessSlash
	{
		public ProcessPowerMeleeAttack(FightActor ownerActor, ProcessSource source)
			: base(ownerActor, source)
		{
			m_processType = FightProcessType.PowerMeleeAttack;
		}
    }
}
