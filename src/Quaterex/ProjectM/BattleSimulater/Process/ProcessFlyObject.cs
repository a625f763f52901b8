/*
 * Moves a projectile across the field and reports its hits to the process source. SetupBeforeStart
 * must run first, because it loads the fly-object config that OnTick reads. OnStart then copies
 * the owner's location and clears the hit counters. Each tick sweeps a capsule along X, fires
 * OnHit for each new enemy in it, and ends the process at the hit cap or beyond the field.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    /// <summary>
    /// A projectile. It needs no timing data: from the owner's place it flies along X at its
    /// ConfFlyObjectInfo speed, hits each enemy its capsule passes once, up to the hit cap, and
    /// ends at the cap or past the field's edge. Each hit sets OnHitFightActor and fires OnHit with
    /// the hit's ordinal (1 for the first).
    /// </summary>
    internal class ProcessFlyObject : ProcessIndependentBase
    {
        private int m_targetMaxCanBeHit;
        private int m_onHitCount;
        private ConfFlyObjectInfo m_confFlyObjectInfo;
        private Vector2D m_location;
        /// <summary>
        /// Ids of actors already hit on this flight; passed to every capsule query and cleared on
        /// each OnStart.
        /// </summary>
        private List<ushort> m_hitActorIdList = new List<ushort>();

        internal ProcessFlyObject(FightActor ownerActor, ProcessSource source)
            : base(ownerActor, source)
        {
            m_processType = FightProcessType.FlyObject;
            m_needProcessData = false;
        }

        internal void SetupBeforeStart(int direction, int propertiesHitAdd, int attackFinal, int propertiesDamageAdd,
            int propertiesDamageMulti, int propertiesDamageMultiOnActiveSkill, int propertiesCriticalDamageMulti, bool isCritical,
            int targetMaxCanBeHit, FightBufPenetrateShoot penetrateShootBuf, int flyObjectId, bool isActiveSkill)
        {
            SetupBeforeStart(direction, propertiesHitAdd, attackFinal, propertiesDamageAdd, propertiesDamageMulti,
                propertiesDamageMultiOnActiveSkill, propertiesCriticalDamageMulti, isCritical);
            m_targetMaxCanBeHit = targetMaxCanBeHit;
            PenetrateShootBuf = penetrateShootBuf;
            m_confFlyObjectInfo = LogicDataHelper.ConfigDataLoader.GetFlyObjectInfo(flyObjectId);
            // Throws only after the hit cap and buff are set, so a failed setup leaves them
            // changed.
            if (m_confFlyObjectInfo == null)
            {
                throw new InvalidConfIdException("invalid flyObjectId", flyObjectId);
            }
        }

        internal override void OnStart()
        {
            // Vector2D is a struct, so this is a copy: moving m_location leaves the owner where it
            // is.
            m_location = m_ownerActor.CurrLocation;
            m_onHitCount = 0;
            m_hitActorIdList.Clear();
            base.OnStart();
        }

        internal override bool OnTick(int detalTime)
        {
            if (!base.OnTick(detalTime))
            {
                return false;
            }
            // The long cast keeps speed times ms from overflowing, and integer division truncates;
            // e.g. speed 600 over a 50 ms tick with direction -1 gives dx = -30, while speed 10
            // gives 0.
            int dx = (int)((long)m_direction * m_confFlyObjectInfo.Speed * detalTime / 1000);
            // Queried before the move, so the capsule covers the stretch from the old X across dx.
            List<FightActor> hitActors = m_ownerActor.Battle.GetActorsInCapsuleOfX(m_location, m_confFlyObjectInfo.CollisionRadius, dx,
                m_ownerActor.EnemyTeamId, m_hitActorIdList);
            m_location.X += dx;
            foreach (FightActor actor in hitActors)
            {
                m_hitActorIdList.Add(actor.ActorId);
                m_onHitCount++;
                OnHitFightActor = actor;
                m_source.OnProcessEvent(this, ProcessEventType.OnHit, m_onHitCount);
                // Checked after firing, so the cap-th hit is still reported; any later actors in
                // this tick's list are dropped.
                if (m_onHitCount >= m_targetMaxCanBeHit)
                {
                    break;
                }
            }
            // Cleared so OnHitFightActor is set only while an OnHit event is being handled.
            OnHitFightActor = null;
            // MonsterEnterX is 1300, so a projectile at X = 1310 or -1310 ends here.
            if (m_onHitCount >= m_targetMaxCanBeHit || Math.Abs(m_location.X) > BattleFieldDefine.MonsterEnterX)
            {
                OnEnd();
                return false;
            }
            return true;
        }

        internal FightActor OnHitFightActor { get; private set; }

        internal FightBufPenetrateShoot PenetrateShootBuf { get; private set; }
    }
}
