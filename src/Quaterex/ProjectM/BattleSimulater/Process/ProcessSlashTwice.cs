/*
 * Slash with two strikes. Its data must list exactly two OnHit events in order, index 0 then index
 * 1, and ProcessBase.FireEvent forwards each index to the source at its own time.
 */
using System;

using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	class ProcessSlashTwice : ProcessSlash
	{
		public ProcessSlashTwice(FightActor ownerActor, ProcessSource source)
			: base(ownerActor, source)
		{
			m_processType = FightProcessType.SlashTwice;
		}

		internal override void CheckProcessData()
		{
			if (m_processData.EventList.Count != 2 || m_processData.EventList[0].EventType != ProcessEventType.OnHit || m_processData.EventList[0].Index != 0
				|| m_processData.EventList[1].EventType != ProcessEventType.OnHit || m_processData.EventList[1].Index != 1)
			{
				throw new ProjectMException("检查ProcessData错误，Type: ProcessSlash, Reason: 该类型的ProcessData只能有2个event，且event类型必须为OnHit, Index必须为0 1");
			}
		}
	}
}
