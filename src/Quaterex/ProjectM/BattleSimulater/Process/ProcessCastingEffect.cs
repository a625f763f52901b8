/*
 * Action whose ProcessData is looked up by the effect name given to the constructor, not by the
 * owner's animation name; it ticks like ProcessBase, and its data must contain at least one OnHit
 * event.
 */
using System;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	class ProcessCastingEffect : ProcessBase
	{
		protected string m_effect = null;

		internal ProcessCastingEffect(FightActor ownerActor, ProcessSource source, string effect)
			: base(ownerActor, source)
		{
			m_processType = FightProcessType.CastingEffect;
			m_effect = effect;
		}

		/// <summary>
		/// Replaces ProcessBase.OnStart instead of calling it, so the data is loaded whatever
		/// m_needProcessData says. The timer reset and source notification must be kept in step
		/// with the base method.
		/// </summary>
		internal override void OnStart()
		{
			m_processData = BattleSimulaterManager.ProcessDataLoader.GetProcessData(m_effect, m_processType);
			if (m_processData == null)
			{
				throw new ProcessDataNotFoundException(string.Empty, m_effect, m_processType);
			}

			m_currTime = 0;
			m_lastTickTime = 0;

			m_source.OnProcessStart(this);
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
