/*
 * Charge that moves the owner along the X axis. OnStart computes a clamped destination, and the
 * data's single OnHit event only starts the movement. Each later tick moves the owner, collects
 * enemies in a capsule along the step and reports them to the source as OnHit events. Once the
 * tracked distance reaches the charge distance, it waits ChargeEndDelay milliseconds and then
 * ends.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	class ProcessCharge : ProcessBase
	{
		protected int m_chargeColisionRadius;    //玩家的碰撞半径; 碰撞到怪物的半径, 怪物的群组半径目前为0，暂时不作加成
		protected int m_chargeDistance;
		protected int m_onHitCountMax;

		private bool m_startMove = false;				//是否开始移动
		private bool m_moveEnd = false;					//是否到达终点
		protected int m_chargeSpeed;
		protected int m_movedDistance;
		protected int m_xAbsMax;
		protected int m_chargeDestX;
		private int m_moveEndPassTime = 0;	//到达终点后经过的时间
		/// <summary>
		/// Ids of actors already hit in this charge. They are passed to the capsule query, added to
		/// on each hit, and cleared in OnStart.
		/// </summary>
		protected List<ushort> m_collidedActorIdList = new List<ushort>();

		internal ProcessCharge(FightActor ownerActor, ProcessSource source)
			: base(ownerActor, source)
		{
			m_processType = FightProcessType.Charge;
			m_needProcessData = true;
		}

		/// <summary>
		/// Milliseconds to wait after the move ends before OnEnd.
		/// </summary>
		private static int ChargeEndDelay = 500; //到达终点后的结束延时

		/// <summary>
		/// Must run before OnStart, which reads m_direction and m_chargeDistance to compute the
		/// destination.
		/// </summary>
		internal virtual void SetupBeforeStart(int direction, int onHitCountMax, int chargeColisionRadius, int chargeDistance)
		{
			base.SetupBeforeStart(direction);
			m_onHitCountMax = onHitCountMax;
			m_chargeColisionRadius = chargeColisionRadius;  //碰撞判定，暂时认为技能半径和受招的半径是0
			m_chargeDistance = chargeDistance;
		}

		internal override void OnStart()
		{
			m_movedDistance = 0;
			m_startMove = false;
			m_moveEnd = false;
			m_moveEndPassTime = 0;
			OnHitCount = 0;
			m_chargeSpeed = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ChargeSpeed).Value;
			m_xAbsMax = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ChargeXMax).Value;
			// Example: X 800, direction 1, distance 500 and ChargeXMax 1000 give 1300, which the
			// next line clamps to 1000.
			m_chargeDestX = this.OwnerActor.CurrLocation.X + m_direction * m_chargeDistance;
			m_chargeDestX = m_chargeDestX > m_xAbsMax ? m_xAbsMax : m_chargeDestX;
			m_chargeDestX = m_chargeDestX < -m_xAbsMax ? -m_xAbsMax : m_chargeDestX;
			m_collidedActorIdList.Clear();
			// State is reset before base.OnStart, which loads the data, zeroes the clock and
			// notifies the source.
			m_ownerActor.AI.OnEnterProcessCharge();

			base.OnStart();
		}

		internal override void CheckProcessData()
		{
			if (m_processData.EventList.Count != 1 || m_processData.EventList[0].EventType != ProcessEventType.OnHit || m_processData.EventList[0].Index != 0)
			{
				throw new ProjectMException("检查ProcessData错误，Type: ProcessSlash, Reason: 该类型的ProcessData只能有一个event，且event类型必须为OnHit, Index必须为0");
			}
		}

		/// <summary>
		/// The data event is not forwarded to the source; OnHit reports come from collisions in
		/// OnTick instead.
		/// </summary>
		internal override void FireEvent(ProcessDataEvent Event)
		{
			if (Event.EventType == ProcessEventType.OnHit)
			{
				m_startMove = true;
			}
		}

		internal override bool OnTick(int detalTime)
		{
			// The base tick handles the death cancel, the data event that sets m_startMove and the
			// data end time, and any of these can stop the charge first.
			if (!base.OnTick(detalTime))
			{
				return false;
			}

			if (m_startMove && !m_moveEnd)
			{
				Vector2D destLocation = Vector2D.InterpolateInX(OwnerActor.CurrLocation,
							m_chargeDestX, m_chargeSpeed, detalTime);

				List<FightActor> hitAvatars = this.OwnerActor.Battle.GetActorsInCapsuleOfX(OwnerActor.CurrLocation,
					m_chargeColisionRadius, destLocation.X - OwnerActor.CurrLocation.X, OwnerActor.EnemyTeamId, m_collidedActorIdList);

				foreach (var hitActor in hitAvatars)
				{
					m_collidedActorIdList.Add(hitActor.ActorId);
					// Every collided actor is counted, but only the first m_onHitCountMax get an
					// OnHit event; OnHitFightActor holds that actor while the source handles the
					// event.
					if (OnHitCount < m_onHitCountMax)
					{
						OnHitFightActor = hitActor;
						m_source.OnProcessEvent(this, ProcessEventType.OnHit, 0);
					}
					this.OnHitCount++;
				}

				OwnerActor.OnChargeMove(destLocation.X);
				// Speed is per second, so speed 2000 over 33 ms adds 66. The tally uses speed and
				// time only, not the actor's actual position.
				m_movedDistance += m_chargeSpeed * detalTime / 1000;
				if (m_movedDistance >= m_chargeDistance)
				{
					m_moveEnd = true;
					m_moveEndPassTime = 0;
				}
			}
			else if (m_startMove && m_moveEnd)
			{
				// With 100 ms ticks the counter reaches 500 after five ticks, and OnEnd runs on
				// the sixth.
				if (m_moveEndPassTime < ChargeEndDelay)
				{
					m_moveEndPassTime += detalTime;
				}
				else
				{
					OnEnd();
					return false;
				}
			}
			return true;
		}

		internal int OnHitCount
		{
			get;
			private set;
		}

		internal FightActor OnHitFightActor
		{
			get;
			private set;
		}
	}
}
