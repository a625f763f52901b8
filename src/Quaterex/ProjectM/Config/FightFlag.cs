using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// 战斗标记枚举
    /// </summary>
    [Serializable]
    public enum FightFlag
    {
        /// <summary>
        /// Each immunity flag sits 5 above the flag it blocks, for example Stun 1 and StunIgnore 6,
        /// or Weak 5 and WeakIgnore 10. There is no 0 member.
        /// </summary>
        Stun = 1,   //晕眩
        Blind = 2,  //致盲
        Poison = 3, //毒伤
        Slow = 4,   //迟缓
        Weak = 5,   //虚弱
        StunIgnore = 6, //免疫眩晕
        BlindIgnore = 7, //免疫致盲
        PoisonIgnore = 8, //免疫毒伤
        SlowIgnore = 9, //免疫迟缓
        WeakIgnore = 10, //免疫虚弱
        Invisible = 11, //无敌
        ShooterMeleeAttackMultiIgnore = 12, //角色无视弓箭手的近战攻击伤害倍率
    }
}
