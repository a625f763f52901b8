/*
 * Declares the enums behind config-table and gameplay fields: gacha, currencies, items, mail,
 * skills, buffs, adventure, guild, professions, properties and UI functions. Every enum is
 * [Serializable] and every member has an explicit value, so stored data keeps its meaning only
 * while those numbers stay fixed. Some enums reserve 0 for Invalid, None or NONE. Others start at
 * 1 and leave the default value 0 unnamed. SFExpressTimeType and SFExpressTaskState give 0 to a
 * real member.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Invalid = 0 is the default, so a gacha field that was never set reads as Invalid rather than
    /// as a real pool.
    /// </summary>
    [Serializable]
    public enum GachaType
    {
        /// <summary>
        /// 占位
        /// </summary>
        Invalid = 0,

        /// <summary>
        /// 灵犀问玄机
        /// </summary>
        Gacha = 1,

        /// <summary>
        /// 静心灵犀问玄机
        /// </summary>
        RareGacha = 2,

        /// <summary>
        /// SR™觉醒机关魔方
        /// </summary>
        SuperRareGacha = 3,

        /// <summary>
        /// 限时抽卡
        /// </summary>
        TimeLimitedGacha = 4,
    }

    /// <summary>
    /// This enum has no zero member. Its names overlap ItemType but its numbers do not: casting
    /// CurrencyType.CardSoul (1) to ItemType yields GameMoney, and ArenaCredit (2) becomes
    /// GoldMoney. Any conversion between the two has to go by name or through an explicit map.
    /// </summary>
    [Serializable]
    public enum CurrencyType
    {
        CardSoul = 1,   //MallMessage中Gacha商城页面中的折扣等等
        ArenaCredit = 2, //竞技场积分
        GuildContribute = 3, //帮会贡献
    };

    [Serializable]
    public enum MallItemType
    {
        Invalid = 0,
        ITEM = 1,
        GIFT = 2,
        VIPSpecialGift = 3,
    }

    /// <summary>
    /// Values run from 1 to 13. The currencies from CurrencyType appear here as CardSoul 3,
    /// ArenaCredit 12 and GuildContribute 13.
    /// </summary>
    [Serializable]
    public enum ItemType
    {
        /// <summary>
        /// 占位
        /// </summary>
        Invalid = 0,

        /// <summary>
        /// 铜钱
        /// </summary>
        GameMoney = 1,

        /// <summary>
        /// 钻石
        /// </summary>
        GoldMoney = 2,

        /// <summary>
        /// 侠客魂
        /// </summary>
        CardSoul = 3,

        /// <summary>
        /// 侠客
        /// </summary>
        Card = 4,

        /// <summary>
        /// 侠客碎片
        /// </summary>
        CardFragment = 5,

        /// <summary>
        /// 装备
        /// </summary>
        Equip = 6,

        /// <summary>
        /// 装备碎片
        /// </summary>
        EquipFragment = 7,

        /// <summary>
        /// 内功
        /// </summary>
        Kongfu = 8,

        /// <summary>
        /// 内功碎片
        /// </summary>
        KongfuFragment = 9,

        /// <summary>
        /// 道具
        /// </summary>
        Item = 10,

        /// <summary>
        /// 安史之乱积分
        /// </summary>
        LegacyPoint = 11,

        /// <summary>
        /// 竞技场积分
        /// </summary>
        ArenaCredit = 12,

        /// <summary>
        /// 帮会贡献
        /// </summary>
        GuildContribute = 13,
    }

    /// <summary>
    /// Values start at 1, so 0 names no fight type.
    /// </summary>
    [Serializable]
    public enum PVPFightType
    {
        Arena = 1,      //竞技场
        KongfuRob = 2,  //挑战
        DaoChang = 3,   //道场
    }

    /// <summary>
    /// Values rise with difficulty from 1 to 3, so comparing the integers orders Easy below Hard
    /// below Hell.
    /// </summary>
    [Serializable]
    public enum InstanceDifficultType
    {
        Easy = 1,   //简单
        Hard = 2,   //困难
        Hell = 3,   //地狱
    }

    [Serializable]
    public enum MailType
    {
        Invalid = 0,

        /// <summary>
        /// 奖励邮件
        /// </summary>
        Reward = 1,

        /// <summary>
        /// 带跳转按钮的Tips提示邮件
        /// </summary>
        ActiveTips = 2,

        /// <summary>
        /// 系统邮件
        /// </summary>
        SystemNotice = 3,

        /// <summary>
        /// 运营邮件
        /// </summary>
        Operating = 4,
    }

    [Serializable]
    public enum MailGotoFunctionType
    {
        Invalid = 0,

        Juxianzhuang = 1, //聚贤庄

        ///<summary>
        ///充值活动
        ///</summary>
        RechargeActive = 2,

        ///<summary>
        ///商城
        ///</summary>
        Mall = 3,
    }

    /// <summary>
    /// Invalid = 0 is the default; the three equipment kinds take 1 to 3.
    /// </summary>
    [Serializable]
    public enum EquipSubType
    {
        Invalid = 0,
        Weapon = 1, //武器
        Armor = 2,  //甲胄
        Jewelry = 3,//配饰
    }

    /// <summary>
    /// Time20Min holds 0, so default(SFExpressTimeType) and any field that was never set read as
    /// the 20-minute option, not as a missing value.
    /// </summary>
    [Serializable]
    public enum SFExpressTimeType
    {
        /// <summary>
        /// 配置用，需要更多类型的时候可以直接添加 
        /// </summary>
        Time20Min = 0, // 20分钟
        Time1Hour = 1, // 1小时
        Time3Hour = 2, // 3小时
        Time10Hour = 3, // 10小时
    }

    /// <summary>
    /// Unlock holds 0, which makes it the state of any new value that was never set.
    /// </summary>
    [Serializable]
    public enum SFExpressTaskState
    {
        Unlock = 0, // 已解锁
        Clean = 1, // 未领取预约（未开始）
        Progress = 2, //预约中（已开始）
        Complete = 3, // 预约成功（已完成）
    }

    /// <summary>
    /// NONE = 0 is the default; the four restricting kinds take 1 to 4.
    /// </summary>
    [Serializable]
    public enum SFExpressTaskType
    {
        NONE = 0,
        ProfessionLimit = 1,
        ProfessionExclude = 2,
        GenderLimit = 3,
        CardLimit = 4
    }

    /// <summary>
    /// None is 1, not 0, so default(ActiveSkillTargetSortType) is an unnamed 0 that is different
    /// from None. A check for None does not match a value that was never set.
    /// </summary>
    [Serializable]
    public enum ActiveSkillTargetSortType
    {
        None = 1,
        Random = 2,
        Near2Far = 3,
        Far2Near = 4,
        HpPercentLow2High = 5,
    }

    /// <summary>
    /// Values start at 1, and there is no placeholder member.
    /// </summary>
    [Serializable]
    public enum ActiveSkillTargetType
    {
        Self = 1,
        Single = 2,
        Roundness = 3,
        SelfOffsetRect = 4,
        WorldOffsetRect = 5,
        All = 6,
    }

    /// <summary>
    /// Shared names carry different numbers in FightProcessType: Shoot is 2 here but 4 there, and
    /// Charge is 4 here but 7 there, while MultiSlash is 3 in both. A plain cast between the two
    /// enums changes the meaning.
    /// </summary>
    [Serializable]
    public enum ActiveSkillType
    {
        Invalid = 0,
        Slash = 1,
        Shoot = 2,
        MultiSlash = 3,
        Charge = 4,
        SlashDamageBySelfHP = 5,
        AttachBuf = 6,
        Sing = 7,
        ShootToSky = 8,
        Heal = 9,
        Magic = 10,
    }

    [Serializable]
    public enum AdventrueEventType
    {
        Invalid = 0,
        CopperBox = 1,
        SliverBox = 2,
        GoldenBox = 3,
        Fight = 4,
        HPBuf = 5,
        AttackBuf = 6,
        DoubleHonourNext = 7,
        MoveForward = 8,
        MoveBackward = 9,
    }

    [Serializable]
    public enum AdventrueRoadType
    {
        Invalid = 0,
        Highway = 1,
        FootPath = 2,
        Desert = 3,
        Hell = 4,
    }

    /// <summary>
    /// None = 0 is the default state.
    /// </summary>
    [Serializable]
    public enum AdventrueState
    {
        None = 0,
        ChooseRoad = 1,
        BeforeFight = 2,
        GetReward = 3,
        FightFail = 4,
        ExchangeHonour = 5,
        CompleteFail = 6,
        CompleteSuccess = 7,
    }

    [Serializable]
    public enum AnnouncementType
    {
        Invalid = 0,
        ClientOnly = 1,
        GameEvent = 2,
        ServerPush = 3,
    }

    /// <summary>
    /// Twenty-nine template kinds are numbered 1 to 29, with Invalid at 0, so a new kind takes 30.
    /// </summary>
    [Serializable]
    public enum BufTemplateType
    {
        Invalid = 0,
        PropertiesModify = 1,
        PropertiesModifyByHpCond = 2,
        PropertiesModifyByWaveCount = 3,
        PropertiesModifyByBossWave = 4,
        PropertiesModifyByKill = 5,
        PropertiesModifyByKillCount = 6,
        PropertiesModifyByFightFlag = 7,
        PropertiesModifyByTargetFightFlag = 8,
        PropertiesModifyByFriendKill = 9,
        PropertiesModifyWhenMoveIdle = 10,
        PropertiesModifyUntilOnHitCount = 11,
        PropertiesModifyByCharacterSex = 12,
        PropertiesModifyByTargetSex = 13,
        FriendPropertiesModify = 14,
        DamageOverTime = 15,
        HealOverTime = 16,
        AttachBuf2TargetOnActiveSkill = 17,
        AttachBuf2SelfOnActiveSkill = 18,
        AttachBuf2TargetOnCritcalAttack = 19,
        AttachBuf2TargetOnNormalAttack = 20,
        AttachBuf2SelfOnFriendKill = 21,
        Heal2SelfOnWaveStart = 22,
        Heal2TeamOnWaveStart = 23,
        Heal2HpLowOnWaveStart = 24,
        TakeSkillBallOnBattleStart = 25,
        TakeSkillBallOnKill = 26,
        PenetrateShoot = 27,
        Vampire = 28,
        ActiveSkillEvolution = 29,
    }

    [Serializable]
    public enum CheckerboardType
    {
        Invalid = 0,
        GetItem = 1,
        DoubleReward = 2,
        AddFood = 3,
        FinalPrize = 4,
    }

    /// <summary>
    /// Invalid = 0; the task kinds run from 1 to 12.
    /// </summary>
    [Serializable]
    public enum DailyTaskType
    {
        Invalid = 0,
        PVEInstance = 1,
        KongfuRob = 2,
        ArenaFight = 3,
        EquipReform = 4,
        ActiveInstance = 5,
        JuxianzhuangTask = 6,
        MessHall = 7,
        Gacha = 8,
        CompleteOtherDailyTask = 9,
        MoJiaoRuQinTask = 10,
        Adventure = 11,
        SFExpress = 12,
    }

    [Serializable]
    public enum DaoChangActivityGroupType
    {
        Invalid = 0,
        Bronze = 1,
        Silver = 2,
        Gold = 3,
        Diamond = 4,
    }

    [Serializable]
    public enum DaoChangActivityState
    {
        Invalid = 0,
        Preparing = 1,
        Application = 2,
        Fight = 3,
        Rest = 4,
        Settlement = 5,
        Skip = 6,
    }

    /// <summary>
    /// Only PropertiesHP lines up with PropertiesId, where both are 1. PropertiesAttack is 2 here,
    /// but Attack is 5 there. PropertiesDamageRecvAdd 3 and PropertiesDamageAdd 4 share wording
    /// with DamageRecvAdd 21 and DamageAdd 18, so a cast to PropertiesId picks the wrong member.
    /// </summary>
    [Serializable]
    public enum EquipReformPropertyId
    {
        Invalid = 0,
        PropertiesHP = 1,
        PropertiesAttack = 2,
        PropertiesDamageRecvAdd = 3,
        PropertiesDamageAdd = 4,
    }

    [Serializable]
    public enum GuildEvent
    {
        Invalid = 0,
        LevelUp = 1,
        AddMember = 2,
        RemoveMember = 3,
        KickMember = 4,
        SetToVP = 5,
        SetToStaff = 6,
        SetToCEO = 7,
    }

    /// <summary>
    /// Values rise CEO 1, VP 2, Staff 3, so sorting by value lists CEO first.
    /// </summary>
    [Serializable]
    public enum GuildTitle
    {
        Invalid = 0,
        CEO = 1,
        VP = 2,
        Staff = 3,
    }

    /// <summary>
    /// None = 0 is the default use function.
    /// </summary>
    [Serializable]
    public enum ItemUseFunctionType
    {
        None = 0,
        StaticBox = 1,
        RandomBox = 2,
        Key = 3,
        StrengthAdd = 4,
        EnergyAdd = 5,
        NameChange = 6,
        GameMoneyAdd = 7,
        GoldMoneyAdd = 8,
        LegacyPointAdd = 9,
        MonthVIP = 10,
        MultiSelectBox = 11,
    }

    [Serializable]
    public enum KongfuSubType
    {
        Invalid = 0,
        WaiGong = 1,
        NeiGong = 2,
        QingGong = 3,
        QiTaGong = 4,
    }

    /// <summary>
    /// There is no zero member, so a default value matches none of the three relations.
    /// </summary>
    [Serializable]
    public enum LogicRelation
    {
        Equal = 1,
        GreaterThan = 2,
        LowerThan = 3,
    }

    /// <summary>
    /// Invalid = 0 is the default; the four professions take 1 to 4. ConfigableConstId's Pvp AI ids
    /// (23 to 26) follow this order, but its Pve AI ids (15 to 18) do not.
    /// </summary>
    [Serializable]
    public enum ProfessionType
    {
        Invalid = 0,
        Attacker = 1,
        Defender = 2,
        Shooter = 3,
        Healer = 4,
    }

    /// <summary>
    /// HP, Attack and Defend each own four consecutive ids in the order base, Multi, Add,
    /// PriorityMulti: Attack 5, AttackMulti 6, AttackAdd 7, AttackPriorityMulti 8. Later ids break
    /// that grouping. MoveSpeedMultiInit 36 sits apart from MoveSpeedMulti 26, and DamageRecvMuiti
    /// 34 is a different id from DamageRecvMultiOnActiveSkill 20.
    /// </summary>
    [Serializable]
    public enum PropertiesId
    {
        Invalid = 0,
        HP = 1,
        HPMulti = 2,
        HPAdd = 3,
        HPPriorityMulti = 4,
        Attack = 5,
        AttackMulti = 6,
        AttackAdd = 7,
        AttackPriorityMulti = 8,
        Defend = 9,
        DefendMulti = 10,
        DefendAdd = 11,
        DefendPriorityMulti = 12,
        DodgeAdd = 13,
        HitAdd = 14,
        CriticalRate = 15,
        CriticalRateAdd = 16,
        CriticalDamageMulti = 17,
        DamageAdd = 18,
        DamageMultiOnActiveSkill = 19,
        DamageRecvMultiOnActiveSkill = 20,
        DamageRecvAdd = 21,
        HealMulti = 22,
        HealRecvMulti = 23,
        NormalHealRangMulti = 24,
        RangeDamageRecvMulti = 25,
        MoveSpeedMulti = 26,
        MoveAnimationSpeedMulti = 27,
        AttackSpeedMulti = 28,
        BattleGameMoneyDropMulti = 29,
        BattleBoxDropMulti = 30,
        BattleExpMulti = 31,
        WaveSkillBall2RateMulti = 32,
        WaveSkillBall3RateMulti = 33,
        DamageRecvMuiti = 34,
        DamageMulti = 35,
        MoveSpeedMultiInit = 36,
        MoveAnimationSpeedMultiInit = 37,
        HPAccompanyAdd = 38,
        AttackAccompanyAdd = 39,
    }

    [Serializable]
    public enum StoryTriggerType
    {
        Invalid = 0,
        BeforeBattle = 1,
        EndBattle = 2,
        BeforeWave = 3,
    }

    /// <summary>
    /// Ids run from 1 to 35 with no gaps and no zero member.
    /// </summary>
    [Serializable]
    public enum UIFunctionType
    {
        Arena = 1,
        PveInstance = 2,
        Decompose = 3,
        DailyTask = 4,
        SignIn = 5,
        GameEvent = 6,
        KongfuRob = 7,
        ActiveInstance = 8,
        JuxianzhuangTask = 9,
        MoJiaoRuQinTask = 10,
        MallItem = 11,
        MallGacha = 12,
        MailAttachment = 13,
        CardEnhance = 14,
        CardEvolution = 15,
        EquipEnhance = 16,
        EquipReform = 17,
        KongfuEnhance = 18,
        KongfuReform = 19,
        CardOverFly = 20,
        OnBattleAddButton4 = 21,
        OnBattleAddButton5 = 22,
        OnBattleEmptyButton5 = 23,
        Cultivation = 24,
        Gacha = 25,
        ChangeCard = 26,
        AutoFight = 27,
        Adventure = 28,
        SFExpress = 29,
        Gallery = 30,
        FightPowerGift = 31,
        Treasure = 32,
        DaoChang = 33,
        Guild = 34,
        Company = 35,
    }
}
