using System;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// The battle's numbers. Rates and multipliers are in 1/10000; a multiplier of 0 leaves a value
    /// as it is. The code shows only the arguments, not the shapes: every formula here is a plain
    /// one of this simulator's own.
    /// </summary>
    public static class Formula
    {
        /// <summary>
        /// A ConfigableConst value, 0 when the table has no row for it.
        /// </summary>
        public static int GetConst(ConfigableConstId id)
        {
            ConfConfigableConst conf = LogicDataHelper.ConfigDataLoader.GetConfigableConst(id);
            return conf == null ? 0 : conf.Value;
        }

        /// <summary>
        /// Plain: (base * (1 + priorityMulti) + add) * (1 + multi), at least 0.
        /// </summary>
        public static int CalcPropertyFinal(int baseValue, int multi, int add, int priorityMulti)
        {
            long value = (long)baseValue * (10000 + priorityMulti) / 10000 + add;
            return (int)Math.Max(0, value * (10000 + multi) / 10000);
        }

        /// <summary>
        /// Plain: InitHit + hitAdd - InitDodge - dodgeAdd.
        /// </summary>
        public static int CalcHitRate(int hitAdd, int dodgeAdd)
        {
            return GetConst(ConfigableConstId.InitHit) + hitAdd - GetConst(ConfigableConstId.InitDodge) - dodgeAdd;
        }

        public static int CalcCriticalFinal(int criticalRate, int criticalRateAdd)
        {
            return criticalRate + criticalRateAdd;
        }

        /// <summary>
        /// Plain: attack * skillPower - defend (at least a tenth of the attack part), plus the adds,
        /// times the damage multipliers (the active-skill ones only for an active skill), times the
        /// critical multiplier on a crit; at least 1.
        /// </summary>
        public static int CalcDamage(int attackFinal, int damageAdd, int damageMulti, int damageMultiOnActiveSkill,
            int criticalDamageMulti, int initCriticalDamageMulti, bool isActiveSkill, bool isCritical, int skillPower,
            int defendFinal, int damageRecvMulti, int damageRecvMultiOnActiveSkill, int damageRecvAdd)
        {
            long power = (long)attackFinal * skillPower / 10000;
            long damage = Math.Max(power - defendFinal, power / 10) + damageAdd + damageRecvAdd;
            long multi = 10000 + damageMulti + damageRecvMulti + (isActiveSkill ? damageMultiOnActiveSkill + damageRecvMultiOnActiveSkill : 0);
            damage = damage * Math.Max(0, multi) / 10000;
            if (isCritical)
            {
                damage = damage * (initCriticalDamageMulti + criticalDamageMulti) / 10000;
            }
            return (int)Math.Max(1, damage);
        }

        /// <summary>
        /// Plain: (attack * skillPower + damageAdd) times the heal multipliers; at least 0.
        /// </summary>
        public static int CalcHeal(int attackFinal, int damageAdd, int damageMultiOnActiveSkill, int healMulti, bool isActiveSkill, int skillPower, int healRecvMulti)
        {
            long heal = (long)attackFinal * skillPower / 10000 + damageAdd;
            long multi = 10000 + healMulti + healRecvMulti + (isActiveSkill ? damageMultiOnActiveSkill : 0);
            return (int)Math.Max(0, heal * Math.Max(0, multi) / 10000);
        }

        /// <summary>
        /// Plain: (attack * value + damageAdd) times the damage multipliers; at least 1.
        /// </summary>
        public static int CalcDotDamage(int attackFinal, int damageAdd, int damageMulti, int value, int damageRecvMulti)
        {
            long damage = (long)attackFinal * value / 10000 + damageAdd;
            return (int)Math.Max(1, damage * Math.Max(0, 10000 + damageMulti + damageRecvMulti) / 10000);
        }

        /// <summary>
        /// A heal over time's tick: a normal skill's heal of power value.
        /// </summary>
        public static int CalcHotHeal(int attackFinal, int damageAdd, int healMulti, int value, int healRecvMulti)
        {
            return CalcHeal(attackFinal, damageAdd, 0, healMulti, false, value, healRecvMulti);
        }

        /// <summary>
        /// Plain: the speed multipliers add to 1 and the cooldown is divided by that speed (taken as
        /// at least 0.1, so a slowed cooldown is at most ten times the initial one).
        /// </summary>
        public static int CalcNormalAttackCD(int initNormalAttackCD, int initAttackSpeedMulti, int attackSpeedMulti)
        {
            long speed = Math.Max(1000, 10000 + initAttackSpeedMulti + attackSpeedMulti);
            return (int)((long)initNormalAttackCD * 10000 / speed);
        }

        public static int CalcNormalHealCD(int initNormalHealCD, int initHealSpeedMulti, int attackSpeedMulti)
        {
            return CalcNormalAttackCD(initNormalHealCD, initHealSpeedMulti, attackSpeedMulti);
        }
    }
}
