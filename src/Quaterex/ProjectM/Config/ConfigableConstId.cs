/*
 * Numbers the tunable game constants, such as battle timings, AI choices, stamina and energy,
 * shop, guild and event limits, with fixed explicit ids from 1 to 139 and no gaps. The enum is
 * [Serializable], so it is stored as its integer and each id must keep its number. Reordering
 * members changes nothing, but renumbering one changes which constant every stored id refers to.
 */
using Quaterex.ClientCommon;
using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// No member has value 0, so default(ConfigableConstId), or a field of this type that was never
    /// set, holds 0, which names no constant, and Enum.IsDefined returns false for it. A new
    /// constant takes the next free number, 140.
    /// </summary>
    [Serializable]
    public enum ConfigableConstId
    {
        /// <summary>
        /// These three starting values are separate ids from the similarly named PropertiesId
        /// members (CriticalDamageMulti 17, DodgeAdd 13, HitAdd 14), which belong to another enum
        /// and cannot be swapped with these.
        /// </summary>
        InitCriticalDamageMulti = 1,    //暴击初始倍率
        InitDodge = 2,                  //初始闪避率
        InitHit = 3,                    //初始命中率
        ShooterMeleeAttackMulti = 4,    //弓箭手近战攻击倍率
        WaveStartDelay = 5,             //波次开始等待时间
        HoldShieldTime = 6,             //格挡持续时间
        InitNormalAttackCD = 7,          //普通攻击CD
        InitNormalHealCD = 8,           //初始治疗CD
        InitMoveSpeedUnitPerS = 9,      //初始移动速度：单位/s   10
        KnockBackSpeed = 10,            //击退速度
        MeleeCardFightActorGuardRadius = 11,    //近身卡片的攻击半径
        MeleeCardFightActorGuardRadiusBig = 12, //近身卡片拥有蓝buff的攻击半径
        ChargeSpeed = 13,               //蓄力速度
        ChargeXMax = 14,                //蓄力距离上限
        /// <summary>
        /// The four Pve AI ids run Attacker, Shooter, Defender, Healer, which is not ProfessionType
        /// order (Attacker 1, Defender 2, Shooter 3, Healer 4). Adding a profession value to 14
        /// therefore lands on the wrong entry: 14 + Shooter 3 = 17, the Defender id.
        /// </summary>
        CardFightActorPveAIAttacker = 15,   //Pve战斗近战角色AI
        CardFightActorPveAIShooter = 16,    //Pve战斗远程角色AI
        CardFightActorPveAIDefender = 17,   //Pve战斗防御角色AI
        CardFightActorPveAIHealer = 18,     //Pve战斗治疗角色AI
        /// <summary>
        /// Read together with PvpSkillTickTimeEnd (20) as the two bounds of one tick window.
        /// </summary>
        PvpSkillTickTimeStart = 19,     //PVP中释放技能采点的Tick开始时间
        PvpSkillTickTimeEnd = 20,       //PVP中释放技能采点的Tick结束时间
        PvpSkillCD = 21,                //PVP中技能冷却时间
        PvpBattleTimeMax = 22,          //PVP战斗倒计时，默认90
        /// <summary>
        /// The Pvp AI ids do follow ProfessionType order, so 22 plus the profession value reaches
        /// the matching entry: 22 + Shooter 3 = 25 = CardFightActorPvpAIShooter. The Pve block
        /// above does not share this layout.
        /// </summary>
        CardFightActorPvpAIAttacker = 23,   //Pvp战斗近战角色AI
        CardFightActorPvpAIDefender = 24,   //Pvp战斗防御角色AI
        CardFightActorPvpAIShooter = 25,    //Pvp战斗远程角色AI
        CardFightActorPvpAIHealer = 26,     //Pvp战斗治疗角色AI
        PlayerStrengthMax = 27,             //玩家体力上限
        PlayerEnergyMax = 28,               //玩家精力上限
        /// <summary>
        /// Its comment gives hours, while the energy period just below is given in minutes, so the
        /// two periods are not on one scale.
        /// </summary>
        StrengthRecoverthPeriod = 29,    //玩家体力回复间隔 小时
        EnergyRecoverthPeriod = 30,         //玩家精力回复间隔，分钟
        ActiveSkillHealTrigerCondSingleHP = 31,     //单体恢复技能使用条件：team中最少blood角色血量 百分比
        ActiveSkillHealTrigerCondTotalHP = 32,      //群体恢复技能使用条件：team总血量 百分比
        PvpShooterChangeLineCD = 33,        //PVP战斗中弓箭手换行CD
        GuardRangeChangeLineX = 34,          //弓箭手换行保持当前的行为的纵向距离，20%
        MonsterPreEntryBattleTimespan = 35, //怪物进入战场前的隔离时间
        /// <summary>
        /// Lower and upper bounds of one interval, both given in seconds; ids 38 to 40 hold the
        /// remaining random-ball timings.
        /// </summary>
        RandomBallTimespanMin = 36,         //随机球出现的最短间隔时间，秒
        RandomBallTimespanMax = 37,         //随机球出现的最长间隔时间，秒
        RandomBallDurationTimeLength = 38,  //随机球持续时间
        RandomBallChangeColorInterval = 39, //随机球颜色切换间隔
        RandomBallTimeLengthBeforeActivation = 40, //随机球出现后自动消失的准备期
        ArenaChallengeNumMax = 41,          //Arena可挑战次数上限
        ArenaChallengeNumSupplyCost = 42,   //Arena可挑战次数补充消耗钻石
        InstanceSweepOnePlayerLevel = 43,   //扫荡1次副本所要求的玩家等级
        InstanceSweepTenVIPLevel = 44,      //扫荡10次副本所要求的玩家Vip等级
        EquipReformNeedItemId = 45,         //装备洗练消耗品id
        NormalEquipReformNeedItemNum = 46,  //装备初洗消耗数目
        AdvancedEquipReformNeedItemNum = 47, //装备再洗消耗数目
        AdvancedEquipReformGoldMoney = 48,  //装备再洗消耗金币数目
        KongfuDecomposeKongfuId = 49,       //内功分解的目标ItemId，默认废石的ItemId 297
        KongfuEnhanceGameMoneyRatio = 50,   //内功强化消耗铜钱系数，100%
        KongfuEnhanceThreshold = 51,        //内功强化上限阈值
        /// <summary>
        /// The three box tiers match KongfuRobWinningNumber1 to 3 (90 to 92) by tier number. Each
        /// pair is 38 apart, for example 52 and 90.
        /// </summary>
        KongfuRobWinningStreakBox1 = 52,    //内功挑战连胜宝箱档位1
        KongfuRobWinningStreakBox2 = 53,    //内功挑战连胜宝箱档位2
        KongfuRobWinningStreakBox3 = 54,    //内功挑战连胜宝箱档位3
        KongfuRobEnergyCost = 55,           //内功挑战单场消耗精力
        KongfuRobPlayerLevelInterval = 56,  //使用内功挑战开放的等级间隔:若内功玩家等级和自己相差这个数值以内，才可被挑战
        PVPNormalMeleeAttackRangeMulti = 57,    //自动战斗弓箭手近战
        MysteryShopGoldRefreshCost = 58,    //神秘商店金币刷新货币消耗
        MysteryShopRefreshItemId = 59,      //神秘商店神木腰牌刷新道具ID
        MeleeCardFightActorGuardRadiusAutoFight = 60,   //自动战斗后，角色周围保持的间距变化
        KongfuRobAvoidFightItemCost = 61,   //内功免战冷却道具消耗数量
        KongfuRobAvoidFightGoldCost = 62,   //内功免战冷却立即补充冷却消耗金币
        KongfuRobAvoidFightOneShootTime = 63,   //内功免战冷却全部补充的预算时间
        SRGachaTenDrawGoldCost = 64,        //SR™觉醒机关魔方一次抽10次消耗金币数量
        SRGachaOutBurstThreshold = 65,      //SR™觉醒机关魔方池子爆发阈值数量
        JuxianzhuangChallengeCount = 66,
        JuxianzhuangDefaultStartLevel = 67,
        /// <summary>
        /// Four hour values that form two start and end windows: lunch is 68 and 69, supper is 70
        /// and 71.
        /// </summary>
        MessHallLunchStartTime = 68,    //日常任务-部队食堂开始时间-午餐-时
        MessHallLunchEndTime = 69,      //日常任务-部队食堂结束时间-午餐-时
        MessHallSupperStartTime = 70,   //日常任务-部队食堂开始时间-晚餐-时
        MessHallSupperEndTime = 71,     //日常任务-部队食堂结束时间-晚餐-时
        MessHallNormalStrengthAdd = 72, //日常任务-部队食堂-普通食物增加体力
        MessHallPackedStrengthAdd = 73, //日常任务-部队食堂-精派食物增加体力
        NameChangeItemId = 74,          //改名道具ItemId
        AttachBufIdEnterFromBoardOnPvpBattle = 75,  //P体系对抗战中，从面板进入关卡时附加的BufId
        WaveEndDelay = 76,            //波次结束弹出人接下去的延时时间
        StrengthSupplementNum = 77,           //体力补充药水或饮食补充体力数量
        EnergySupplementNum = 78,            //精力补充药水或饮食补充数量
        CardSoulShopFreeRefreshCD = 79,            //卡魂商店免费刷新CD
        PveReturnToBaseGridFromEnemySideDelay = 80, // 移动回基础站位从站位点到行动点的时间间隔
        TitleAdvertiseTextDelayTime = 81, // 全局提示文字，队列中最后一条文本滞留时间
        TitleAdvertiseTextQueueLength = 82, //全局提示文字队列长度
        CharacterTalkProbability = 83, //角色说话的概率
        CharacterTalkDelayTime = 84, //角色说话的延迟，在我说完后角色几秒后说话在一定范围内随机
        CharacterTalkDurationTime = 85, //角色说话的时长
        ItemUseMaxCount = 86, //物品一次性使用的最大数量
        TreasureHuntMoveStepCost = 87, //寻龙探宝每次移动消耗的道具数量
        TreasureHuntAddFoodEachRound = 88, //寻龙探宝每轮恢复加成的体力爆点数量
        TreasureHuntFoodMax = 89, //寻龙探宝体力上限
        KongfuRobWinningNumber1 = 90, //内功挑战连胜1档位
        KongfuRobWinningNumber2 = 91, //内功挑战连胜2档位
        KongfuRobWinningNumber3 = 92, // 内功挑战连胜3档位
        AdventureRebornNumMax = 93, // 奇遇续命的上限值
        AdventureRefreshNumMax = 94, // 奇遇刷新的上限值
        AdventureFightCompensateRadio = 95, // 奇遇战斗失败进度补偿比例
        StrengthSupplyItemId = 96, // 体力补充道具，临时的策划加的特殊道具
        EnergySupplyItemId = 97, // 精力补充道具
        TreasureHuntFreeRefreshNumMax = 98, /// 寻龙探宝免费刷新上限
        SFExpressSecondTaskUnlockLevelId = 99, // 高级侠客预定的解锁关卡ID
        SFExpressThirdTaskUnlockLevelId = 100,// 赤黄明教预定的解锁关卡ID
        SFExpressFreeRefreshNumMax = 101,// 顺丰预定免费刷新上限
        SFExpressRefreshGoldMoneyNeed = 102,// 顺丰预定刷新金币需求数量
        SellLowerLevelCardCount = 103,              //侠客清理个数
        SellLowerLevelEquipCount = 104,             //装备清理个数
        DaoChangActivityChallengeCountMax = 105,    //道场活动每日挑战上限
        /// <summary>
        /// Its comment gives minutes per restored challenge, unlike the strength period at 29,
        /// which is in hours.
        /// </summary>
        DaoChangActivityChallengeCountRecoverPeriod = 106,  //道场活动每日挑战次数补充周期，分钟/次
        DaoChangActivityChallengeCountRefreshNumMax = 107,  //道场活动每日可主动刷新额外免费挑战次数的上限
        DaoChangActivityChallengeCountRefreshCost = 108,    //道场活动每日刷新额外免费挑战次数消耗的免费变金币货币数量
        DaoChangActivitySuperBuffLastTime = 109,    //道场活动超级buff加成持续时间，比分
        DaoChangActivitySuperBuffActiveCountMax = 110,  //道场活动战斗中触发超级buff次数的上限
        DaoChangActivityFightRecordCountMax = 111,  //道场活动在一场战斗结束后记录战斗战绩信息在logicServer中的上限
        DaoChangActivityTeamPlayerNumMin = 112, //道场活动我方队伍人数下限
        DaoChangActivityPurcharseChallengeCount = 113,  //道场活动购买挑战次数消耗钻石
        DaoChangActivityScoreAdd = 114,                 //道场活动胜利附加分
        DaoChangActivityFirstMaxGrade = 115,            //道场活动中，首冲后，档次增加的比例
        KognfuContinueRobDialogNeedPlayerLevel=116,      //连续挑战提示框需要的角色等级，届时停止提示  
        KognfuContinueRobOpenPlayerLevel=117,           //连续挑战开启需要的玩家等级
        KognfuContinueRobOpenVIPLevel=118,              //连续挑战开启需要的玩家Vip等级
        AccompanyFightPowerTransferInitRate=119, //友情角色初始的属性转换比例
        AccompanyFightPowerTransferAddRate=120,  //友情角色每次触发的比例
        GuildCreateCost=121,                   //创建帮会花费
        GuildCreateVIPNeed=122,                //创建帮会需要VIP
        GuildMaxVPNum=123,                     //帮派副帮主数量限制
        GuildEventKeepDays=124,                //帮派事件保留时间
        GuildLeaveCDTime=125,                  //退出帮派CD时间
        GuildCreateLevelNeed = 126,            //建立公会需要的等级
        /// <summary>
        /// Three sibling ids, 127 to 129, one for each option of the pick-one-of-three offer.
        /// </summary>
        CardSelectOneInThreeCardId1=127,            //从三个选卡价里选一个价格1
        CardSelectOneInThreeCardId2=128,            //从三个选卡价里选一个价格2
        CardSelectOneInThreeCardId3=129,            //从三个选卡价里选一个价格3
        GuildCEOTransferOfflineMinutes=130,          //帮主未上线的分钟数,多少后转移
        InterceptLineForAutoBattle = 131, //自动战斗后，弓箭手与敌方路线交点计算的拦截行数
        GuildPrayPointTransferRate = 132,        //帮派祈福奖励转换比率
        GuildPrayExp = 133,                      //帮派祈福的帮派获得经验数
        GuildBestPrayPointTransferRate = 134,    //帮派祈福首次满奖励转换比率
        GuildRankListRefreshHour = 135,          //帮派排行的刷新时间点，时
        GuildPrayMaxCount = 136,                 //帮派每天最大祈福次数
        /// <summary>
        /// Lower and upper bounds of the Pve shooter line-change cooldown. The Pvp counterpart at
        /// 33 is a single value rather than a range.
        /// </summary>
        MinShooterChangeLineCDForPveBattle = 137,  //PVE战斗弓箭手换行最小CD间隔
        MaxShooterChangeLineCDForPveBattle = 138,  //PVE战斗弓箭手换行最大CD间隔
        /// <summary>
        /// This is the highest id in use; the sequence from 1 to 139 has no gaps.
        /// </summary>
        AutoFightCheckEnemyLocationBorderOffset = 139, // 自动战斗判断敌人刷在屏幕左右界外算数在内的偏移量
    } // enum ConfigableConstId
}
