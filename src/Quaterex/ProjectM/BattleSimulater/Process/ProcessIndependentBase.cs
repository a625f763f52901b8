/*
 * Abstract base for processes that compute their own hit and damage results. SetupBeforeStart
 * takes a snapshot of the attacker's hit, attack and damage modifiers along with the skill power.
 * CalcIsHit and CalcPhysicDamage later combine that snapshot with the target's current properties
 * through Formula.
 */
using System;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
	public abstract class ProcessIndependentBase : ProcessBase
	{
		protected int m_propertiesHitAdd;
		protected int m_attackFinal;
		protected int m_propertiesDamageAdd;
		protected int m_propertiesDamageMulti;
		protected int m_propertiesDamageMultiOnActiveSkill;
		protected int m_propertiesCriticalDamageMulti;
		protected int m_skillPower;
		protected bool m_isCritical;

		internal ProcessIndependentBase(FightActorNs.FightActor ownerActor, ProcessSource source)
			: base(ownerActor, source)
		{
		}

		internal virtual void SetupBeforeStart(int direction, int propertiesHitAdd, int attackFinal,
			int propertiesDamageAdd, int propertiesDamageMulti, int propertiesDamageMultiOnActiveSkill,
			int propertiesCriticalDamageMulti, bool isCritical)
		{
			base.SetupBeforeStart(direction);
			m_propertiesHitAdd = propertiesHitAdd;
			m_attackFinal = attackFinal;
			m_propertiesDamageAdd = propertiesDamageAdd;
			m_propertiesDamageMulti = propertiesDamageMulti;
			m_propertiesDamageMultiOnActiveSkill = propertiesDamageMultiOnActiveSkill;
			m_propertiesCriticalDamageMulti = propertiesCriticalDamageMulti;
			m_isCritical = isCritical;

			ActiveSkill activeSkill = m_source as ActiveSkill;
			// activeSkill is null when the source is not an ActiveSkill. The skill power is read
			// once at setup, not on every hit.
			m_skillPower = m_ownerActor.GetSkillPower(activeSkill);
		}

		public bool CalcIsHit(FightActor destActor)
		{
			// HitRate is compared with a draw bounded by 10000, so it reads as parts of 10000.
			// Example: a HitRate of 7500 hits whenever the draw is below 7500.
			int HitRate = Formula.CalcHitRate(m_propertiesHitAdd, destActor.GetPropertiesById(PropertiesId.DodgeAdd));
			return destActor.Battle.Random.Next(10000) < HitRate;
		}

		/// <summary>
		/// Uses the critical argument rather than m_isCritical, so the caller decides. The target's
		/// defense and damage-received values are read at call time.
		/// </summary>
		public int CalcPhysicDamage(ConfActiveSkillInfo confSkillInfo, FightActor destActor, bool critical)
		{
			return Formula.CalcDamage(m_attackFinal, m_propertiesDamageAdd, m_propertiesDamageMulti,
				m_propertiesDamageMultiOnActiveSkill, m_propertiesCriticalDamageMulti,
				LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.InitCriticalDamageMulti).Value,
				confSkillInfo.IsActiveSkill, critical, m_skillPower, destActor.CalcDefendFinal(),
				destActor.GetPropertiesById(PropertiesId.DamageRecvMuiti),
				destActor.GetPropertiesById(PropertiesId.DamageRecvMultiOnActiveSkill),
				destActor.GetPropertiesById(PropertiesId.DamageRecvAdd));
		}

		/// <summary>
		/// The critical flag given at setup.
		/// </summary>
		public bool IsCritical { get { return m_isCritical; } }

	}
}
