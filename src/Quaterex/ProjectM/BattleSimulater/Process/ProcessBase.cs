/*
 * Drives one timed battle action for an actor. OnStart loads its ProcessData, an event list and an
 * end time, by the owner's animation name and the process type, then resets the clock and tells
 * the ProcessSource the action began. Each OnTick advances the clock by the elapsed milliseconds,
 * fires every data event whose time falls in that tick's window, and ends the action once the end
 * time is crossed. Starts, events, cancels and ends are all reported to the same source.
 * Subclasses set m_processType in their constructors and override CheckProcessData to demand a
 * particular event layout.
 */
using System;
using System.Linq;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	public class ProcessBase
	{
		protected FightProcessType m_processType;
		protected FightActor m_ownerActor = null;
		protected ProcessSource m_source = null;
		protected int m_direction;
		protected bool m_isGlobal = false;
		protected ProcessData m_processData;

		protected int m_currTime = 0;
		protected int m_lastTickTime = 0;
		protected bool m_needProcessData = true;

		internal ProcessBase(FightActor ownerActor, ProcessSource source)
		{
			m_ownerActor = ownerActor;

			m_source = source;

			// Placeholder that each concrete class here replaces in its constructor, because
			// OnStart looks the data up by this type.
			m_processType = FightProcessType.Invalid;
		}

		internal virtual void SetupBeforeStart(int direction)
		{
			m_direction = direction;
		}

		internal virtual void OnStart()
		{
			// A process that clears this flag keeps m_processData null, so OnTick never fires data
			// events and never ends by itself.
			if (m_needProcessData)
			{
				m_processData = BattleSimulaterManager.ProcessDataLoader.GetProcessData(m_ownerActor.AnimationName, m_processType);
				if (m_processData == null)
				{
					throw new ProcessDataNotFoundException(string.Empty, m_ownerActor.AnimationName, m_processType);
				}
			}

			m_currTime = 0;
			m_lastTickTime = 0;

			m_source.OnProcessStart(this);
		}

		internal virtual void CheckProcessData()
		{
		}

		internal FightActor GetOwnerActor()
		{
			return m_ownerActor;
		}

		/// <summary>
		/// Returns false when the process was cancelled or ended on this tick, true while it should
		/// keep running. Example: with m_lastTickTime 100 and detalTime 50, events at times 100 to
		/// 149 fire, and an EndTime of 140 then ends the process.
		/// </summary>
		internal virtual bool OnTick(int detalTime)
		{
			// A dead owner cancels the process unless SetGlobal marked it global; a global process
			// keeps ticking.
			if (OwnerActor != null && OwnerActor.IsDead)
			{
				if (!IsGlobal())
				{
					this.OnCancel();
					return false;
				}
			}

			m_currTime += detalTime;

			if (m_processData != null)
			{
				foreach (var Event in m_processData.EventList)
				{
					// The window is half-open, [m_lastTickTime, m_currTime), so an event on a tick
					// boundary fires once. Events fire in list order.
					if (Event.Time >= m_lastTickTime && Event.Time < m_currTime)
					{
						FireEvent(Event);
					}
				}

				// Checked after the event loop, so every event in this window has fired before
				// OnEnd runs.
				if (m_processData.EndTime >= m_lastTickTime && m_processData.EndTime < m_currTime)
				{
					OnEnd();
					return false;
				}
			}

			// Advanced only when the process continues.
			m_lastTickTime = m_currTime;
			return true;
		}

		internal virtual void OnCancel()
		{
			m_source.OnProcessCancel(this);
		}

		internal virtual void OnEnd()
		{
			m_source.OnProcessEnd(this);
		}

		internal virtual void FireEvent(ProcessDataEvent Event)
		{
			m_source.OnProcessEvent(this, Event.EventType, Event.Index);
		}

		internal void SetGlobal()
		{
			m_isGlobal = true;
		}

		internal bool IsGlobal()
		{
			return m_isGlobal;
		}

		internal FightProcessType ProcessType
		{
			get
			{
				return m_processType;
			}
		}

		internal FightActor OwnerActor
		{
			get
			{
				return m_ownerActor;
			}
		}

		/// <summary>
		/// Null when the source is not an ActiveSkill.
		/// </summary>
		public ActiveSkill SrcSkill
		{
			get
			{
				return m_source as ActiveSkill;
			}
		}

		internal FightActor TargetActor
		{
			get;
			set;
		}

		public int Direction
		{
			get
			{
				return m_direction;
			}
		}
	}
}
