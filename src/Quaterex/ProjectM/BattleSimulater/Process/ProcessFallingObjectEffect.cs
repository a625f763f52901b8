/*
 * Effect-driven action that loads its data by effect name through ProcessCastingEffect.OnStart. It
 * differs only in its type and its data rule: exactly two events, an OnHit with index 0 and an
 * OnNext with index 0; any other layout throws ProjectMException.
 */
using System;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	class ProcessFallingObjectEffect : ProcessCastingEffect
	{
		public ProcessFallingObjectEffect(FightActor ownerActor, ProcessSource source, string effect)
			: base(ownerActor, source, effect)
		{
            m_processType = FightProcessType.FallingObjectEffect;
        }

		internal override void CheckProcessData() 
		{
			if (m_processData.EventList.Count != 2 || 
				(!m_processData.EventList.Exists(elem => elem.EventType == ProcessEventType.OnHit && elem.Index == 0)
				|| !m_processData.EventList.Exists(elem => elem.EventType == ProcessEventType.OnNext && elem.Index == 0)))
			{
				throw new ProjectMException("检查ProcessData错误，Type: ProcessFallingObjectEffect, Reason: 该类型的ProcessData只能有一个index == 0的onHit与一个index == 0的onNext");
			}
        }
	}
}
