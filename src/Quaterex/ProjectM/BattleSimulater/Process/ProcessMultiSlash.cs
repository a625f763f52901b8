/*
 * Slash variant with several strikes. CheckProcessData passes only when the first event is OnHit
 * and a later event has type OnEnd. A list of fewer than two events, or one without that later
 * OnEnd, throws ProjectMException.
 */
using System;

using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	class ProcessMultiSlash : ProcessSlash
	{
        public ProcessMultiSlash(FightActor ownerActor, ProcessSource source)
			: base(ownerActor, source)
		{
            m_processType = FightProcessType.MultiSlash;
		}

		internal override void CheckProcessData()
		{
			bool bValid = false;
			if (m_processData.EventList.Count < 2)
			{
				bValid = false;
			}

			for (int i = 0; i < m_processData.EventList.Count; i++)
			{
				if (i == 0 && m_processData.EventList[i].EventType != ProcessEventType.OnHit)
				{
					bValid = false;
					break;
				}

				// The scan stops at the first OnEnd, so events after it are not checked.
				if (i > 0 && m_processData.EventList[i].EventType == ProcessEventType.OnEnd)
				{
					bValid = true;
					break;
				}
			}

			if (!bValid)
			{
				throw new ProjectMException("检查ProcessData错误，Type: ProcessMultiSlash, Reason: 该类型的ProcessData的event中必须有一个以上的OnHit，且能找到一个OnEnd结束");
			}
		}
	}
}
