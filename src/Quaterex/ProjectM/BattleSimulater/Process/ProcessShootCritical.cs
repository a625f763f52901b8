/*
 * Shoot action under the ShootCritical type, so its data is loaded for that type; its data rule is
 * ProcessShoot's.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	class ProcessShootCritical : ProcessShoot
	{
		public ProcessShootCritical(FightActor ownerActor, ProcessSource source)
			: base(ownerActor, source)
		{
			m_processType = FightProcessType.ShootCritical;
		}
    }
}
