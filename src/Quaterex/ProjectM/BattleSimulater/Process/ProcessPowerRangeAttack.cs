/*
 * Shoot action under its own type, so its data is loaded as PowerRangeAttack; it keeps
 * ProcessShoot's data rule.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	class ProcessPowerRangeAttack : ProcessShoot
	{
		public ProcessPowerRangeAttack(FightActor ownerActor, ProcessSource source)
			: base(ownerActor, source)
        {
			m_processType = FightProcessType.PowerRangeAttack;
		}
    }
}
