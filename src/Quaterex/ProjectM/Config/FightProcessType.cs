using Quaterex.ClientCommon;
using Quaterex.ProjectM.Config;
using System;


namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// 过程类型
    /// </summary>
    [Serializable]
    public enum FightProcessType
    {
        /// <summary>
        /// 无效
        /// </summary>
        Invalid = 0,

        /// <summary>
        /// 斩击攻击，使用firstAttackMoment和afterAttackFrames
        /// </summary>
        Slash = 1,

        /// <summary>
        /// 重击攻击，使用firstAttackMoment和afterAttackFrames
        /// </summary>
        SlashCritical = 2,

        /// <summary>
        /// 多连击攻击；使用attackMoments和afterAttackFrames
        /// </summary>
        MultiSlash = 3,

        /// <summary>
        /// 射击攻击，使用firstAttackMoment和afterAttackFrames
        /// </summary>
        Shoot = 4,

        /// <summary>
        /// 重击攻击
        /// </summary>
        ShootCritical = 5,

        /// <summary>
        /// 向天空射击；使用attackMoments和afterAttackFrames
        /// </summary>
        ShootToSky = 6,

        /// <summary>
        /// 冲刺攻击；使用chargeMoment和afterAttackFrames
        /// </summary>
        Charge = 7,

        /// <summary>
        /// 法术攻击；使用castMoments和afterAttackFrames
        /// </summary>
        CastMagic = 8,

        /// <summary>
        /// 吟唱；使用castMoments和afterAttackFrames
        /// </summary>
        Sing = 9,

        /// <summary>
        /// 后摇，无黑框, 表现层不做显示
        /// </summary>
        Delay = 10,

        /// <summary>
        /// 播放预制件特效，使用castMoments和duration
        /// </summary>
        CastingEffect = 11,

        /// <summary>
        /// 掉落特效时间轴，使用fallingMoments和duration
        /// </summary>
        FallingObjectEffect = 12,

        /// <summary>
        /// 治疗时间轴，使用healMoments和duration
        /// </summary>
        Heal = 13,

        /// <summary>
        /// 飞行道具动画时间轴，使用attackMoments和duration
        /// </summary>
        FlyObject = 14,

        /// <summary>
        /// 近身强攻击动画时间轴，使用firstAttackMoment和afterAttackFrames
        /// </summary>
        PowerMeleeAttack = 15,

        /// <summary>
        /// 直线激光炮类强攻击时间轴，使用firstAttackMoment和afterAttackFrames
        /// </summary>
        PowerRangeAttack = 16,

        /// <summary>
        /// 双连斩攻击，使用attackMoments和afterAttackFrames
        /// </summary>
        SlashTwice = 17,
    }
}
