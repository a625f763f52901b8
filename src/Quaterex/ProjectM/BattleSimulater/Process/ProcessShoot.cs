/*
 * Ranged action timed by ProcessBase. Its data must hold exactly one event, an OnHit with index 0.
 */
using System;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	class ProcessShoot : ProcessBase
	{
		public ProcessShoot(FightActorNs.FightActor ownerActor, ProcessSource source)
			: base(ownerActor, source)
		{
			m_processType = FightProcessType.Shoot;
		}

		internal override void CheckProcessData()
		{
			// Any exception raised inside the check, including the specific one thrown here,
			// leaves as the generic EventList ProjectMException.
			try
			{
				if (m_processData.EventList.Count != 1 || m_processData.EventList[0].EventType != ProcessEventType.OnHit || m_processData.EventList[0].Index != 0)
				{
					throw new ProjectMException("检查ProcessData错误，Type: ProcessShoot, Reason: 该类型的ProcessData只能有一个event，且event类型必须为OnHit, Index必须为0");
				}
			}
			catch (Exception)
			{ 
				throw new ProjectMException("检查ProcessData错误，Type: ProcessShoot, Reason: ProcessData的EventList错误。");
			}
			
		}
	}
}
