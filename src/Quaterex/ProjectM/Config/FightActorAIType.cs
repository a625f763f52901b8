using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// 角色AI类型
    /// </summary>
    [Serializable]
    public enum FightActorAIType
    {
        /// <summary>
        /// Card AIs take 4 to 6. The PVP card AIs take 7 to 10, one for each non-invalid
        /// ProfessionType, in the order Attacker, Defender, Shooter, Healer.
        /// </summary>
        Invalid         = 0,    // 无效类型
        MonsterForward  = 1,    // 怪物前卫
        MonsterShooter  = 2,    // 怪物弓箭手
        MonsterHealer   = 3,    // 怪物治疗者
        CardDefault     = 4,    // 卡片默认型（现有）
        CardShooter     = 5,    // 卡片庞涓
        CardHealer      = 6,    // 卡片廉颇
        PvpCardAttacker = 7,    // PVP卡片Attacker
        PvpCardDefender = 8,    // PVP卡片Defender
        PvpCardShooter  = 9,    // PVP卡片Shooter
        PvpCardHealer   = 10,   // PVP卡片Healer
    }
}
