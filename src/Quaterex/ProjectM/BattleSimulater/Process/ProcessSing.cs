/*
 * Channel that runs for a set time with no ProcessData. It ends once the elapsed time reaches the
 * sing time and sends the source an OnHit every 500 ms until then.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	class ProcessSing : ProcessBase
	{
		protected int m_nextCheckTime = 0;
		protected int m_singTime;

		public ProcessSing(FightActor ownerActor, ProcessSource source)
			: base(ownerActor, source)
		{
			m_needProcessData = false;
			m_processType = FightProcessType.Sing;
		}

		internal virtual void SetupBeforeStart(int direction, int singTime)
		{
			base.SetupBeforeStart(direction);
			m_singTime = singTime;
		}

		internal override bool OnTick(int detalTime)
		{
			if (!base.OnTick(detalTime))
			{
				return false;
			}

			// A sing time of 0 ends on the first tick, before any OnHit.
			if (m_currTime >= m_singTime)
			{
				OnEnd();
				return false;
			}

			// With 100 ms ticks, tick 1 stores 100, tick 2 fires and moves the mark to 600, and
			// the next event fires at 600. A first tick of 0 ms leaves the mark at 0, so this step
			// repeats.
			if (m_nextCheckTime == 0)
			{
				m_nextCheckTime = m_currTime;
				return true;
			}
			if (m_nextCheckTime > m_currTime)
			{
				return true;
			}
			m_nextCheckTime += 500;
			m_source.OnProcessEvent(this, ProcessEventType.OnHit, 0);
			return true;
		} 
	}
}
