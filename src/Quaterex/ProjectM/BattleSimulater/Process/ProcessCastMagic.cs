/*
 * Cast-magic action that uses ProcessBase's timing and loads its data by the owner's animation
 * name; CheckProcessData accepts any event list holding at least one OnHit event and throws
 * ProjectMException otherwise.
 */
using System;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	public class ProcessCastMagic : ProcessBase
	{
		public ProcessCastMagic(FightActor ownerActor, ProcessSource source)
			: base(ownerActor, source)
		{
			m_processType = FightProcessType.CastMagic;
		}

		internal override void CheckProcessData()
		{
			if (m_processData.EventList.Count == 0 || !m_processData.EventList.Exists(elem => elem.EventType == ProcessEventType.OnHit))
			{
				throw new ProjectMException("检查ProcessData错误，Type: ProcessCastingEffect, Reason: 该类型的ProcessData必须有类型为OnHit的event");
			}
		}
	}
}
