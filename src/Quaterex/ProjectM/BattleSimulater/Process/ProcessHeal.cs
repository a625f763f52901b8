/*
 * Heal action timed by ProcessBase. Its data must hold exactly one event, an OnHit with index 0,
 * which ProcessBase.FireEvent forwards to the source at its time; any other layout throws
 * ProjectMException.
 */
using System;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	class ProcessHeal : ProcessBase
	{
		public ProcessHeal(FightActor ownerActor, ProcessSource source)
			: base(ownerActor, source)
		{
			m_processType = FightProcessType.Heal;
		}

		internal override void CheckProcessData()
		{
			if (m_processData.EventList.Count != 1 || m_processData.EventList[0].EventType != ProcessEventType.OnHit || m_processData.EventList[0].Index != 0)
			{
				throw new ProjectMException("检查ProcessData错误，Type: ProcessHeal, Reason: 该类型的ProcessData只能有一个event，且event类型必须为OnHit, Index必须为0");
			}
		}
	}
}
