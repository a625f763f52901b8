/*
 * Slash under the SlashCritical type, so its data is loaded for that type. It repeats the slash
 * data rule: exactly one event, of type OnHit, with index 0.
 */
using System;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	class ProcessSlashCritical : ProcessSlash
	{
		public ProcessSlashCritical(FightActor ownerActor, ProcessSource source)
			: base(ownerActor, source)
		{
			m_processType = FightProcessType.SlashCritical;
		}

		internal override void CheckProcessData()
		{
			if (m_processData.EventList.Count != 1 || m_processData.EventList[0].EventType != ProcessEventType.OnHit || m_processData.EventList[0].Index != 0)
			{
				throw new ProjectMException("检查ProcessData错误，Type: ProcessSlash, Reason: 该类型的ProcessData只能有一个event，且event类型必须为OnHit, Index必须为0");
			}
		}
	}
}
