using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Skill row keyed by ActiveSkillId. ParamList starts empty rather than null, and effect
    /// strings default to null when no value is set.
    /// </summary>
    [Serializable]
     public class ConfActiveSkillInfo
    {
        // <summary>
        // ID
        // </summary>
        public int ActiveSkillId;

        // <summary>
        // Name
        // </summary>
        public string SkillName;

        // <summary>
        // SkillDesc
        // </summary>
        public string SkillDesc;

        // <summary>
        // Cost
        // </summary>
        public int Cost;

        // <summary>
        // SkillType
        // </summary>
        public ActiveSkillType SkillType;

        // <summary>
        // TargetType
        // </summary>
        public ActiveSkillTargetType TargetType;

        // <summary>
        // TargetParam1
        // </summary>
        public int TargetParam1;

        // <summary>
        // TargetParam2
        // </summary>
        public int TargetParam2;

        // <summary>
        // TargetParam3
        // </summary>
        public int TargetParam3;

        // <summary>
        // Target2Friend
        // </summary>
        public bool Target2Friend;

        // <summary>
        // TargetSortType
        // </summary>
        public ActiveSkillTargetSortType TargetSortType;

        // <summary>
        // TargetCountMax
        // </summary>
        public int TargetCountMax;

        // <summary>
        // SkillPower
        // </summary>
        public int SkillPower;

        // <summary>
        // PVPSkillPower
        // </summary>
        public int PVPSkillPower;

        // <summary>
        // IsInvincibleInCasting
        // </summary>
        public bool IsInvincibleInCasting;

        // <summary>
        // BufId
        // </summary>
        public int BufId;

        // <summary>
        // BufAttachChance
        // </summary>
        public int BufAttachChance;

        // <summary>
        // KnockbackDistance
        // </summary>
        public int KnockbackDistance;

        // <summary>
        // KnockbackLayDownTime
        // </summary>
        public int KnockbackLayDownTime;

        // <summary>
        // CastingProcessType
        // </summary>
        public FightProcessType CastingProcessType;

        // <summary>
        // CastingStartEffect
        // </summary>
        public string CastingStartEffect;

        // <summary>
        // CastingStartEffectSlave
        // </summary>
        public string CastingStartEffectSlave;

        // <summary>
        // CastingStartEffectSlaveDelay
        // </summary>
        public int CastingStartEffectSlaveDelay;

        // <summary>
        // CastingEffect
        // </summary>
        public string CastingEffect;

        // <summary>
        // IsCastingEffectGlobal
        // </summary>
        public bool IsCastingEffectGlobal;

        // <summary>
        // FallingObjectEffect
        // </summary>
        public string FallingObjectEffect;

        // <summary>
        // OnHitEffect
        // </summary>
        public string OnHitEffect;

        // <summary>
        // FlyObjectId
        // </summary>
        public int FlyObjectId;

        // <summary>
        // IsActiveSkill
        // </summary>
        public bool IsActiveSkill;

        // <summary>
        // IsRangeSkill
        // </summary>
        public bool IsRangeSkill;

        // <summary>
        // CriticalCastingStartEffect
        // </summary>
        public string CriticalCastingStartEffect;

        // <summary>
        // CriticalCastingOnHitEffect
        // </summary>
        public string CriticalCastingOnHitEffect;

        // <summary>
        // ParamList
        // </summary>
        public List<int> ParamList = new List<int>();

    }
}
