using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.Skill;

namespace Quaterex.ProjectM.BattleSimulater.FightActorNs
{
    public abstract partial class FightActor
    {
        /// <summary>
        /// Chooses, each tick the owner is free: a player's command, the active skill when the
        /// battle allows it (and, for a heal, someone is hurt), the normal skill when it has
        /// something to hit (standing still while it cools down), else a move to where the kind of
        /// AI wants to be.
        /// </summary>
        public abstract class FightActorAIBase
        {
            protected FightActor m_owner;
            protected ConfAIInfo m_confAIInfo;

            public FightActorAIBase(FightActor owner, ConfAIInfo confAIInfo)
            {
                m_owner = owner;
                m_confAIInfo = confAIInfo;
            }

            internal virtual void OnEnterProcessCharge()
            {
            }

            internal virtual void OnTick(int detalTime)
            {
                if (m_owner.CommandLocation.HasValue)
                {
                    m_owner.MoveTo(m_owner.CommandLocation.Value, detalTime);
                    if (m_owner.State == StateId.Idle)
                    {
                        m_owner.BaseLocation = m_owner.CommandLocation.Value;
                        m_owner.CommandLocation = null;
                    }
                    return;
                }
                if (m_owner.PreferTarget != null && m_owner.PreferTarget.IsDead)
                {
                    m_owner.PreferTarget = null;
                }
                if (m_owner.m_battle.IsActiveSkillReady(m_owner) && IsActiveSkillWanted() && m_owner.CastActiveSkill())
                {
                    return;
                }
                ActiveSkill skill = m_owner.GetUsableNormalSkill();
                if (skill != null)
                {
                    if (!m_owner.IsNormalSkillReady || !m_owner.CastSkill(skill, m_owner.PreferTarget))
                    {
                        m_owner.StayIdle();
                    }
                    return;
                }
                Vector2D? dest = m_owner.PreferTarget != null ? m_owner.PreferTarget.CurrLocation : GetMoveDest();
                if (dest.HasValue)
                {
                    m_owner.MoveTo(dest.Value, detalTime);
                }
                else
                {
                    m_owner.StayIdle();
                }
            }

            /// <summary>
            /// A heal only when a friend in its reach is hurt; any other skill whenever it can.
            /// </summary>
            protected bool IsActiveSkillWanted()
            {
                ActiveSkill skill = m_owner.m_activeSkill;
                return skill.ConfActiveSkillInfo.SkillType != ActiveSkillType.Heal || HasHurtTarget(skill);
            }

            /// <summary>
            /// Where to go when there is nothing to hit; null to stay.
            /// </summary>
            protected abstract Vector2D? GetMoveDest();

            protected List<FightActor> GetEnemiesInGrids()
            {
                return m_owner.m_battle.GetTeamActorList(m_owner.EnemyTeamId).FindAll(actor => !actor.IsDead && BattleFieldDefine.IsLocationInGrids(actor.CurrLocation));
            }

            protected Vector2D? StayAt(Vector2D location)
            {
                return location.X == m_owner.CurrLocation.X && location.Y == m_owner.CurrLocation.Y ? (Vector2D?)null : location;
            }

            /// <summary>
            /// Straight on along the owner's line, up to the far edge of the grids.
            /// </summary>
            protected Vector2D? GetForwardDest()
            {
                return StayAt(new Vector2D(BattleFieldDefine.TeamDirections[m_owner.TeamId] * BattleFieldDefine.GridXMax, m_owner.CurrLocation.Y));
            }

            /// <summary>
            /// The enemy in the grids nearest the owner, of those within radius of its base place
            /// (any when radius is 0); null when none is.
            /// </summary>
            protected FightActor GetNearestEnemy(int radius)
            {
                FightActor nearest = null;
                foreach (FightActor enemy in GetEnemiesInGrids())
                {
                    if ((radius == 0 || Vector2D.DistancePow(m_owner.BaseLocation, enemy.CurrLocation) <= (long)radius * radius)
                        && (nearest == null || Vector2D.DistancePow(m_owner.CurrLocation, enemy.CurrLocation) < Vector2D.DistancePow(m_owner.CurrLocation, nearest.CurrLocation)))
                    {
                        nearest = enemy;
                    }
                }
                return nearest;
            }

            /// <summary>
            /// To the nearest enemy within radius of the base place (see GetNearestEnemy); else back
            /// to the base place.
            /// </summary>
            protected Vector2D? GetGuardDest(int radius)
            {
                FightActor nearest = GetNearestEnemy(radius);
                return nearest != null ? nearest.CurrLocation : StayAt(m_owner.BaseLocation);
            }

            /// <summary>
            /// On the line of the enemy nearest along X, as far forward from the base column as the
            /// normal skill's reach (the front of its target rectangle) needs.
            /// </summary>
            protected Vector2D? GetShooterDest()
            {
                FightActor nearest = null;
                foreach (FightActor enemy in GetEnemiesInGrids())
                {
                    if (nearest == null || Math.Abs(enemy.CurrLocation.X - m_owner.CurrLocation.X) < Math.Abs(nearest.CurrLocation.X - m_owner.CurrLocation.X))
                    {
                        nearest = enemy;
                    }
                }
                if (nearest == null || m_owner.m_normalSkill == null)
                {
                    return StayAt(m_owner.BaseLocation);
                }
                int direction = BattleFieldDefine.TeamDirections[m_owner.TeamId];
                ConfActiveSkillInfo conf = m_owner.m_normalSkill.ConfActiveSkillInfo;
                int x = nearest.CurrLocation.X - direction * (conf.TargetParam1 + conf.TargetParam2 / 2 - nearest.CollisionRadius);
                return StayAt(new Vector2D((x - m_owner.BaseLocation.X) * direction > 0 ? x : m_owner.BaseLocation.X, nearest.CurrLocation.Y));
            }

            /// <summary>
            /// Into the grids as far as column StayColumm (columns of LineSpace from the entering
            /// edge), and on after StayTime ms there when StayTime is set.
            /// </summary>
            protected Vector2D? GetStayColumnDest(ref int stayEndTime)
            {
                int direction = BattleFieldDefine.TeamDirections[m_owner.TeamId];
                int stayX = -direction * (BattleFieldDefine.GridXMax - m_confAIInfo.StayColumm * BattleFieldDefine.LineSpace);
                if ((m_owner.CurrLocation.X - stayX) * direction < 0)
                {
                    return new Vector2D(stayX, m_owner.CurrLocation.Y);
                }
                if (stayEndTime == 0)
                {
                    stayEndTime = m_owner.m_battle.CurrTime + m_confAIInfo.StayTime;
                }
                return m_confAIInfo.StayTime > 0 && m_owner.m_battle.CurrTime >= stayEndTime ? GetForwardDest() : null;
            }
        }

        /// <summary>
        /// Walks on along its line, or to the nearest enemy once one is in the grids.
        /// </summary>
        internal class FightActorAIMonserForward : FightActorAIBase
        {
            public FightActorAIMonserForward(FightActor owner, ConfAIInfo confAIInfo)
                : base(owner, confAIInfo)
            {
            }

            protected override Vector2D? GetMoveDest()
            {
                FightActor nearest = GetNearestEnemy(0);
                return nearest != null ? nearest.CurrLocation : GetForwardDest();
            }
        }

        internal class FightActorAIMonserShooter : FightActorAIBase
        {
            private int m_stayEndTime;

            public FightActorAIMonserShooter(FightActor owner, ConfAIInfo confAIInfo)
                : base(owner, confAIInfo)
            {
            }

            protected override Vector2D? GetMoveDest()
            {
                return GetStayColumnDest(ref m_stayEndTime);
            }
        }

        internal class FightActorAIMonserHealer : FightActorAIMonserShooter
        {
            public FightActorAIMonserHealer(FightActor owner, ConfAIInfo confAIInfo)
                : base(owner, confAIInfo)
            {
            }
        }

        /// <summary>
        /// A melee card: meets the enemies that come within the guard radius of its place.
        /// </summary>
        internal class FightActorAICardDefault : FightActorAIBase
        {
            public FightActorAICardDefault(FightActor owner, ConfAIInfo confAIInfo)
                : base(owner, confAIInfo)
            {
            }

            protected override Vector2D? GetMoveDest()
            {
                return GetGuardDest(Formula.GetConst(ConfigableConstId.MeleeCardFightActorGuardRadius));
            }
        }

        internal class FightActorAICardShooter : FightActorAIBase
        {
            public FightActorAICardShooter(FightActor owner, ConfAIInfo confAIInfo)
                : base(owner, confAIInfo)
            {
            }

            protected override Vector2D? GetMoveDest()
            {
                return GetShooterDest();
            }
        }

        internal class FightActorAICardHealer : FightActorAIBase
        {
            public FightActorAICardHealer(FightActor owner, ConfAIInfo confAIInfo)
                : base(owner, confAIInfo)
            {
            }

            protected override Vector2D? GetMoveDest()
            {
                return StayAt(m_owner.BaseLocation);
            }
        }
    }
}
