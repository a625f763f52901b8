/*
 * Battle buffs, each built from a configuration record, plus a factory that picks the buff class
 * from the record's BuffType and gives it a fresh instance id. A buff gets its owner, source actor
 * and battle in OnAttach, which also fixes its attach time and expiry. Only after that can
 * OnActive run, because OnActive reads those fields. In OnActive, event-driven buffs subscribe to
 * owner events such as tick, wave start or friend death, and OnDetach removes the same handlers.
 * Property buffs answer GetPropertiesById from three configured id/value slots. A subclass may
 * gate that answer with a condition delegate, and a set delegate marks any nonzero result as
 * unstable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.LogicData;


namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    /// <summary>
    /// 战斗Buff的父类
    /// </summary>
    public class FightBuf
    {
        /// <summary>
        /// Copied from the configuration record, so every instance made from the same record shares
        /// this value; InstanceId is what tells them apart.
        /// </summary>
        public int BuffId;

        //用于战斗过程中唯一标识一个buff实例的ID
        public ulong InstanceId;

        /// <summary>
        /// Every configuration read in this class and its subclasses goes through this object; the
        /// constructor sets it and nothing replaces it afterwards.
        /// </summary>
        protected ConfBufInfo m_confBufInfo;//用于指向策划配置数据对象

        /// <summary>
        /// Buff的拥有者(只有Buff处于激活状态时才有效)
        /// </summary>
        protected FightActor m_ownerFightActor;
        /// <summary>
        /// 产生Buff的演员
        /// </summary>
        protected FightActor m_srcActor;
        /// <summary>
        /// Set only in OnAttach; it supplies CurrTime and Random, so IsLifeTimeEnd and every
        /// subclass hook that reads it must run after OnAttach.
        /// </summary>
        protected BattleBase m_battle;
        protected int m_attachTime;
        /// <summary>
        /// A false value also makes the buff never expire, because OnAttach then sets the lifetime
        /// end to int.MaxValue.
        /// </summary>
        private bool m_canBeRemove;//并不是所有的buff都能够remove掉



        /// <summary>
        /// Measured in the same units as the battle's CurrTime; int.MaxValue marks a buff that
        /// IsLifeTimeEnd can never report as ended.
        /// </summary>
        private int m_lifeEndTime; //Buff存活期的结束时间

        /// <summary>
        /// Owner, source and battle stay null until OnAttach; subclass constructors run after this
        /// one and parse ParamList from m_confBufInfo.
        /// </summary>
        public FightBuf(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
        {
            BuffId = confBufInfo.BuffId;
            InstanceId = instanceId;
            m_confBufInfo = confBufInfo;
            m_canBeRemove = canBeRemove;
        }

        /// <summary>
        /// 安装buff时会被调用
        /// </summary>
        /// <param name="owner"></param>
        internal virtual void OnAttach(FightActor owner, BattleBase battle, FightActor srcActor)
        {
            m_ownerFightActor = owner;
            m_srcActor = srcActor;
            m_battle = battle;
            // The attach time is taken from the battle clock at the moment of attaching, not at
            // construction.
            m_attachTime = m_battle.CurrTime;

            // Example: attached at 1000 with BufLifeTime 500 gives an end time of 1500; a
            // non-removable buff, or one whose BufLifeTime is 0, gets int.MaxValue instead.
            m_lifeEndTime = (!m_canBeRemove || m_confBufInfo.BufLifeTime == 0) ? int.MaxValue : m_attachTime + m_confBufInfo.BufLifeTime;
        }
        internal virtual void OnDetach()
        {

        }

        internal virtual void OnActive() { }

        /// <summary>
        /// 检测Buff的存活期是否已经到期
        /// </summary>
        /// <returns>如果存活期时间到,则返回true,否则返回false</returns>
        internal bool IsLifeTimeEnd()
        {
            // The comparison is strict, so the end time itself still counts as alive: with an end
            // of 1500 this returns false at 1500 and true at 1501.
            return (m_lifeEndTime < m_battle.CurrTime);
        }

        /// <summary>
        /// 根据属性Id返回配置中对应的属性值
        /// </summary>
        internal virtual int GetPropertiesById(PropertiesId propertiesId, out bool stable)
        {
            // Stable is true here because the configured values do not depend on battle state;
            // subclasses with a condition set it to false.
            stable = true;

            // The slots are checked in order and the first match wins, so if one id sits in two
            // slots, only the earlier value is returned.
            if (m_confBufInfo.PropertiesId1 == propertiesId)
            {
                return m_confBufInfo.PropertiesValue1;
            }

            if (m_confBufInfo.PropertiesId2 == propertiesId)
            {
                return m_confBufInfo.PropertiesValue2;
            }

            if (m_confBufInfo.PropertiesId3 == propertiesId)
            {
                return m_confBufInfo.PropertiesValue3;
            }
             
            // Ids that appear in no slot contribute 0.
            return 0;
        }

        /// <summary>
        /// 根据属性Id和目标返回属性值
        /// </summary>
        internal virtual int GetPropertiesByIdWithTarget(PropertiesId propertiesId, FightActor destActor)
        {
            // The base buff has no target-dependent value; overrides provide one.
            return 0;
        }

        /// <summary>
        /// 看传过来Bit集合是否与自己配置的有交集
        /// </summary>
        internal bool TestFightFlag(uint fightFlagBitSet)
        {
            // Any shared bit is enough: FightFlags 0b0101 tested against 0b0100 gives true, and
            // against 0b1010 gives false.
            if ((m_confBufInfo.FightFlags & fightFlagBitSet) != 0)
            {
                return true;
            }
            return false;
        }

        public ConfBufInfo BufInfo
        {
            get { return m_confBufInfo; }
        }
        /// <summary>
        /// 只读属性
        /// </summary>
        public BufTemplateType BufType
        {
            get { return m_confBufInfo.BuffType; }
        }
        /// <summary>
        /// 只读属性
        /// </summary>
        internal FightActor OwnerActor
        {
            get { return m_ownerFightActor; }
        }
        /// <summary>
        /// 只读属性
        /// </summary>
        internal FightActor SrcActor
        {
            get { return m_srcActor; }
        }
        /// <summary>
        /// 只读属性
        /// </summary>
        public bool CanBeRemove
        {
            get { return m_canBeRemove; }
        }
        public bool IsDebuf
        {
            get { return m_confBufInfo.IsDebuf; }
        }
        /// <summary>
        /// 只读属性
        /// </summary>
        public bool IsEnhanceBuf
        {
            get { return m_confBufInfo.IsEnhanceBuf; }
        }
        /// <summary>
        /// 只读属性
        /// </summary>
        public bool IsReplaceSameBuf
        {
            get { return m_confBufInfo.IsReplaceSameBuf;}
        }

        public bool IsPropertiesModify
        {
            get
            {
                // True when any of the three property slots holds a nonzero id or any fight flag
                // is configured.
                return (int)m_confBufInfo.PropertiesId1 != 0 || (int)m_confBufInfo.PropertiesId2 != 0 || (int)m_confBufInfo.PropertiesId3 != 0 || m_confBufInfo.FightFlags != 0;
            }
        }
    }

    /// <summary>
    /// 特定技能释放后触发，给自己添加指定buf（eg. “[31,1,10000]当自己释放[Id=31的技能结束]时，给自己添加[Id=1的BUF]，概率10000/10000”）
    /// </summary>
    internal class FightBufAttachBuf2SelfOnActiveSkill : FightBufAttachBuf2TargetOnActiveSkill
    {
        /// <summary>
        /// Adds nothing to its parent, so the rate roll and the buff id come from
        /// FightBufAttachBuf2TargetOnActiveSkill.GetBufIdWithRate.
        /// </summary>
        public FightBufAttachBuf2SelfOnActiveSkill(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
        }
    }

    /// <summary>
    /// 给自己添加某buff，当友方包含自己在内的死亡时（参数列表0：BufId, 1：概率）
    /// </summary>
    internal class FightBufAttachBuf2SelfOnFriendKill : FightBuf
    {
        private ushort m_bufId;
        /// <summary>
        /// Probability in ten-thousandths: 10000 always triggers and 0 never does.
        /// </summary>
        private int m_rate; //万分比

        public FightBufAttachBuf2SelfOnFriendKill(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            // ParamList must hold at least two entries; the first is cast to ushort as the buff id
            // to attach.
            m_bufId = (ushort)m_confBufInfo.ParamList[0];
            m_rate = m_confBufInfo.ParamList[1];
            // The rate is validated at construction, so a bad configuration fails when the buff is
            // created rather than during the battle.
            if (m_rate < 0 || m_rate > 10000)
            {
                throw new ProjectMException(string.Format("Create new buff(BuffId={0}) failed, the range of ParamList[1] is [0,10000]", m_confBufInfo.BuffId.ToString()));
            }
        }

        internal override void OnActive()
        {
            // OnActive reads m_ownerFightActor, which OnAttach sets, so OnAttach has to run first.
            m_ownerFightActor.EventOnFriendBeKill += OnFriendBeKill;
        }

        internal override void OnDetach()
        {
            // Removes the same handler that OnActive added, so that a detached buff stops reacting
            // to deaths.
            m_ownerFightActor.EventOnFriendBeKill -= OnFriendBeKill;
        }

        private void OnFriendBeKill(FightActor srcActor, FightActor deadActor)
        {            
            // Random.Next(10000) yields 0 to 9999, so a rate of 2500 succeeds for 2500 of the
            // 10000 outcomes, which is 25%.
            if(m_battle.Random.Next(10000) < m_rate)
            {
                // The roll happens once per death event. The buff passes itself with the id, and
                // the owner performs the actual attachment.
                m_ownerFightActor.OnBufEventOnAttachBuf(this, m_bufId);
            }            
        }
    }

    /// <summary>
    /// 行动时，给targetActor加buf效果（参数列表0: 有效的BufId; 1: 概率），行动类型可以是主动技能，普通攻击，暴击事件，以备扩展
    /// </summary>
    internal class FightBufAttachBuf2TargetOnActiveSkill : FightBuf
    {
        private ushort m_bufId;
        private int m_rate; //万分比

        public FightBufAttachBuf2TargetOnActiveSkill(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            // The id is read from ParamList[0] and the ten-thousandths rate from ParamList[1].
            m_bufId = (ushort)m_confBufInfo.ParamList[0];
            m_rate = m_confBufInfo.ParamList[1];
            if (m_rate < 0 || m_rate > 10000)
            {
                throw new ProjectMException(string.Format("Create new buff(BuffId={0}) failed, the range of ParamList[1] is [0,10000]", m_confBufInfo.BuffId.ToString()));
            }
        }

        /// <summary>
        /// Callers get either the configured buff id or ConstDefine.BufIdInvalid. Because each call
        /// rolls again, two calls can give different results.
        /// </summary>
        internal ushort GetBufIdWithRate()
        {
            if (m_battle.Random.Next(10000) < m_rate)
            {                
                return m_bufId;
            }
            // Returned when the roll fails.
            return ConstDefine.BufIdInvalid;
        }

    }

    /// <summary>
    /// 暴击时触发，给目标添加dot debuff（参数列表0: 有效的BufId; 1: 概率）
    /// </summary>
    internal class FightBufAttachBuf2TargetOnCritcalAttack : FightBufAttachBuf2TargetOnActiveSkill
    {
        /// <summary>
        /// Same parameters and roll as its parent; only the BuffType that selects it in the factory
        /// differs.
        /// </summary>
        public FightBufAttachBuf2TargetOnCritcalAttack(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
        }
    }

    /// <summary>
    /// 普攻时触发，给目标添加dot debuff（参数列表0: 有效的BufId; 1: 概率）
    /// </summary>
    internal class FightBufAttachBuf2TargetOnNormalAttack : FightBufAttachBuf2TargetOnActiveSkill
    {
        /// <summary>
        /// Same parameters and roll as its parent; only the BuffType that selects it in the factory
        /// differs.
        /// </summary>
        public FightBufAttachBuf2TargetOnNormalAttack(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
        }
    }

    /// <summary>
    /// 持续掉血的buff（参数列表0: 持续时间间隔(ms); 1: 1百分比伤害， 2:数值伤害）
    /// </summary>
    internal class FightBufDamageOverTime : FightBuf
    {
        private int m_period; //触发间隔

        /// <summary>
        /// Only the value 1 is tested; any other value takes the formula path in OnActive.
        /// </summary>
        private int m_damageType;//1百分比伤害, 2数值伤害
        private int m_damageValue;
        /// <summary>
        /// Computed once in OnActive and reused on every trigger, so later changes to MaxHP or to
        /// the source's stats do not alter it.
        /// </summary>
        private int m_finalDamageResult;

        private int m_nextTrigerTime;


        public FightBufDamageOverTime(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_period = m_confBufInfo.ParamList[0];
            m_damageType = m_confBufInfo.ParamList[1];
            m_damageValue = m_confBufInfo.ParamList[2];

            m_finalDamageResult = 0;
        }

        internal override void OnActive()
        {
            if (m_damageType == 1)
            {
                // Divided by 10000, so the value is in ten-thousandths of max HP: MaxHP 8000 with
                // value 250 deals 200 per trigger, and integer division drops any remainder.
                m_finalDamageResult = m_ownerFightActor.MaxHP * m_damageValue /10000;
            }
            else
            {
                // This path reads m_srcActor, so the buff must be attached with a source actor.
                m_finalDamageResult = Formula.CalcDotDamage(m_srcActor.CalcAttackFinal(), m_srcActor.GetPropertiesById(PropertiesId.DamageAdd), m_srcActor.GetPropertiesById(PropertiesId.DamageMulti), m_damageValue, m_ownerFightActor.GetPropertiesById(PropertiesId.DamageRecvMuiti));
            }

            m_ownerFightActor.EventOnTick += OnTick;
            // The first hit lands one full period after activation, not at once.
            m_nextTrigerTime = m_battle.CurrTime + m_period;
        }

        internal override void OnDetach()
        {
            m_ownerFightActor.EventOnTick -= OnTick;
        }

        private void OnTick(int detalTime)
        {
            // At most one hit per tick. If several periods pass between ticks, the schedule
            // catches up one period per later tick.
            if (m_nextTrigerTime <= m_battle.CurrTime)
            {
                m_ownerFightActor.OnBufEventOnHit(this, m_finalDamageResult);
                // Advancing from the previous schedule rather than from CurrTime keeps the hits on
                // a fixed grid of period-sized steps.
                m_nextTrigerTime += m_period;
            }
        }
    }

    /// <summary>
	/// 创建buf并分配唯一Id
	/// </summary>
    public static class FightBufFactory
    {
        /// <summary>
        /// Shared by all factory calls; it starts at 0 and the first id issued is 1.
        /// </summary>
        private static long _buffIdSeed = 0;

        public static FightBuf CreateFightBuf(int bufId, bool canBeRemove = true)
        {
            // An id with no configuration record fails with InvalidConfIdException before any
            // instance id is allocated.
            ConfBufInfo confBufInfo = LogicDataHelper.ConfigDataLoader.GetBufInfo(bufId);
            if (confBufInfo == null)
            {
                throw new InvalidConfIdException("invalid bufId", bufId);
            }

            switch (confBufInfo.BuffType)
            {
                // This type breaks out of the switch and so ends at the null return.
                case BufTemplateType.ActiveSkillEvolution:
                    {
                        break;
                    }
                case BufTemplateType.AttachBuf2SelfOnActiveSkill:
                    // AllocBufId runs before the constructor. If the constructor throws on bad
                    // parameters, that id is consumed and never used.
                    return new FightBufAttachBuf2SelfOnActiveSkill(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.AttachBuf2SelfOnFriendKill:
                    return new FightBufAttachBuf2SelfOnFriendKill(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.AttachBuf2TargetOnActiveSkill:
                    return new FightBufAttachBuf2TargetOnActiveSkill(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.AttachBuf2TargetOnCritcalAttack:
                    return new FightBufAttachBuf2TargetOnCritcalAttack(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.AttachBuf2TargetOnNormalAttack:
                    return new FightBufAttachBuf2TargetOnNormalAttack(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.DamageOverTime:
                    return new FightBufDamageOverTime(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.FriendPropertiesModify:
                    return new FightBufFriendPropertiesModify(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.Heal2HpLowOnWaveStart:
                    return new FightBufHeal2HpLowOnWaveStart(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.Heal2SelfOnWaveStart:
                    return new FightBufHeal2SelfOnWaveStart(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.Heal2TeamOnWaveStart:
                    return new FightBufHeal2TeamOnWaveStart(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.HealOverTime:
                    return new FightBufHealOverTime(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.PenetrateShoot:
                    return new FightBufPenetrateShoot(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.PropertiesModify:
                    return new FightBufPropertiesModify(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.PropertiesModifyByBossWave:
                    return new FightBufPropertiesModifyByBossWave(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.PropertiesModifyByFightFlag:
                    return new FightBufPropertiesModifyByFightFlag(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.PropertiesModifyByFriendKill:
                    return new FightBufPropertiesModifyByFriendKill(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.PropertiesModifyByHpCond:
                    return new FightBufPropertiesModifyByHpCond(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.PropertiesModifyByKill:
                    return new FightBufPropertiesModifyByKill(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.PropertiesModifyByKillCount:
                    return new FightBufPropertiesModifyByKillCount(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.PropertiesModifyByTargetFightFlag:
                    return new FightBufPropertiesModifyByTargetFightFlag(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.PropertiesModifyByWaveCount:
                    return new FightBufPropertiesModifyByWaveCount(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.PropertiesModifyUntilOnHitCount:
                    return new FightBufPropertiesModifyUntilOnHitCount(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.PropertiesModifyWhenMoveIdle:
                    return new FightBufPropertiesModifyWhenMoveIdle(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.TakeSkillBallOnBattleStart:
                    return new FightBufTakeSkillBallOnBattleStart(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.TakeSkillBallOnKill:
                    return new FightBufTakeSkillBallOnKill(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.Vampire:
                    return new FightBufVampire(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.PropertiesModifyByCharacterSex:
                    return new FightBufPropertiesModifyByCharacterSex(confBufInfo, AllocBufId(), canBeRemove);
                case BufTemplateType.PropertiesModifyByTargetSex:
                    return new FightBufPropertiesModifyByTargetSex(confBufInfo, AllocBufId(), canBeRemove);
            }

            // Reached for ActiveSkillEvolution and for any BuffType not listed, so callers can get
            // null back.
            return null;

        }
        private static ulong AllocBufId()
        {
            // Interlocked.Increment returns the incremented value atomically, so concurrent calls
            // get distinct ids.
            return (ulong)System.Threading.Interlocked.Increment(ref _buffIdSeed);
        }
    }

    /// <summary>
    /// 给友方加属性 (参数列表0: 是否包含自己, 1: 职业位掩码, 职业值n对应位1&lt;&lt;(n-1), 2: 战斗中是否有效, 3: 援军中是否有效, 4: 性别(可选))
    /// </summary>
    internal class FightBufFriendPropertiesModify : FightBufPropertiesModify
    {
        protected bool m_affectSelf;
        protected bool m_affectInBattle;
        protected bool m_affectInReinforcement;
        /// <summary>
        /// Bit n-1 stands for profession n; for example, a mask of 5 (bits 0 and 2) covers
        /// professions 1 and 3.
        /// </summary>
        protected int m_professionMask;
        /// <summary>
        /// Compared against CharacterSex for card actors and MonsterSex for monster actors.
        /// </summary>
        protected int? m_effectSex;//1代表男性 2代表女性 null代表男女都适用

        public FightBufFriendPropertiesModify(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_affectSelf = (m_confBufInfo.ParamList[0] != 0);
            m_professionMask = m_confBufInfo.ParamList[1];
            m_affectInBattle = (m_confBufInfo.ParamList[2] != 0);
            m_affectInReinforcement = (m_confBufInfo.ParamList[3] != 0);
            // ParamList must hold at least four entries; the fifth is optional, and leaving it out
            // applies the buff to both sexes.
            m_effectSex = m_confBufInfo.ParamList.Count > 4 ? m_confBufInfo.ParamList[4] : (int?)null;
        }

        /// <summary>
        /// The owner's own value. It applies only when m_affectSelf is set, and unlike the friend
        /// path it does not check the profession mask.
        /// </summary>
        internal override int GetPropertiesById(PropertiesId propertiesId, out bool stable)
        {
            stable = true;
            //检查自身
            if (m_affectSelf)
            {
                if (m_effectSex.HasValue)
                {
                    // Actors that are neither card nor monster actors skip the sex check and fall
                    // through to the state checks.
                    if (m_ownerFightActor is CardFightActor && ((CardFightActor)m_ownerFightActor).CardInfo.ConfCardInfo.CharacterSex != m_effectSex.Value)
                        return 0;
                    if (m_ownerFightActor is MonsterFightActor && ((MonsterFightActor)m_ownerFightActor).ConfMonsterInfo.MonsterSex != m_effectSex.Value)
                        return 0;
                }
                //援军期间有效
                if (m_affectInReinforcement && m_ownerFightActor.IsInReinforcement)
                {
                    // Goes through FightBufPropertiesModify, whose condition delegate is null for
                    // this class, so the configured value is returned unchanged.
                    return base.GetPropertiesById(propertiesId, out stable);
                }

                //出战期间有效
                if (m_affectInBattle && !m_ownerFightActor.IsInReinforcement)
                {
                    return base.GetPropertiesById(propertiesId, out stable);
                }
            }

            // Returned when self is excluded, the sex does not match, or the owner's current state
            // is not one of the enabled states.
            return 0;
        }

        /// <summary>
        /// The value this buff grants to another actor. Sex and profession come from destActor, but
        /// the battle or reinforcement state comes from the owner.
        /// </summary>
        internal virtual int GetPropertiesByIdForFriend(PropertiesId propertiesId, FightActor destActor) 
        {
            if (m_effectSex.HasValue)
            {
                if (destActor is CardFightActor && ((CardFightActor)destActor).CardInfo.ConfCardInfo.CharacterSex != m_effectSex.Value)
                    return 0;
                if (destActor is MonsterFightActor && ((MonsterFightActor)destActor).ConfMonsterInfo.MonsterSex != m_effectSex.Value)
                    return 0;
            }
            int professionValue = (int)destActor.ProfessionType;
            // Example: profession 3 gives 1 << 2 = 4, which passes against a mask of 5 but not a
            // mask of 2.
            int professionMaskValue = (1 << (professionValue - 1));
            
            if ((professionMaskValue & m_professionMask) != 0)
            {
                //援军期间有效
                if (m_affectInReinforcement && m_ownerFightActor.IsInReinforcement)
                {
                    // The stability flag is discarded because this method returns only the value.
                    bool stable;
                    return base.GetPropertiesById(propertiesId, out stable);
                }

                //出战期间有效
                if (m_affectInBattle && !m_ownerFightActor.IsInReinforcement)
                {
                    bool stable;
                    return base.GetPropertiesById(propertiesId, out stable);
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// 给场上血量最低的友方角色回血（参数列表0: 血量，百分比）
    /// </summary>
    internal class FightBufHeal2HpLowOnWaveStart : FightBufHeal2SelfOnWaveStart
    {
        public FightBufHeal2HpLowOnWaveStart(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
        }

        protected override void OnWaveStart()
        {
            // Overwritten by the first actor found, so the starting value of 100 has no effect on
            // which actor is chosen.
            int minHpPercent = 100;
            FightActor minHpFightActor = null;

            foreach (FightActor actor in m_battle.GetTeamActorList(m_ownerFightActor.TeamId))
            {
                // The first actor in the list seeds the minimum.
                if (minHpFightActor == null)
                {
                    minHpFightActor = actor;
                    minHpPercent = actor.CurrHPPercent;
                }
                else
                {
                    // Strict comparison, so on a tie the actor found earlier in the team list
                    // stays selected.
                    if (actor.CurrHPPercent < minHpPercent)
                    {
                        minHpFightActor = actor;
                        minHpPercent = actor.CurrHPPercent;
                    }
                }
            }

            // An empty team list leaves this null, and no one is healed.
            if (minHpFightActor != null)
            {
                // The heal is a share of the target's own max HP, not the owner's.
                minHpFightActor.OnBufEventOnHeal(this, minHpFightActor.MaxHP * m_healPercent / 100);
            }
        }
    }

    /// <summary>
	/// 给自己回血(参数列表0: 血量，百分比)
	/// </summary>
    internal class FightBufHeal2SelfOnWaveStart : FightBuf
    {
        protected int m_healPercent;

        public FightBufHeal2SelfOnWaveStart(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_healPercent = m_confBufInfo.ParamList[0];
            // The percentage is whole percent from 0 to 100, unlike the ten-thousandths used by
            // the over-time buffs.
            if (m_healPercent < 0 || m_healPercent > 100)
            {
                throw new ProjectMException(string.Format("Create new buff(BuffId={0}) failed, the range of ParamList[0] is [0,100]", m_confBufInfo.BuffId.ToString()));
            }
        }

        internal override void OnActive()
        {
            // OnActive reads m_ownerFightActor, so OnAttach must have run first.
            m_ownerFightActor.EventOnWaveStart += OnWaveStart;
        }

        internal override void OnDetach()
        {
            m_ownerFightActor.EventOnWaveStart -= OnWaveStart;
        }

        protected virtual void OnWaveStart()
        {
            // Integer percent of the owner's max HP: MaxHP 2345 at 10 heals 234, with the fraction
            // dropped.
            m_ownerFightActor.OnBufEventOnHeal(this, m_ownerFightActor.MaxHP * m_healPercent / 100);
        }

    }

    /// <summary>
	/// 给场上友方回血（参数列表0: 血量，百分比）, 自身也回
	/// </summary>
    internal class FightBufHeal2TeamOnWaveStart : FightBufHeal2SelfOnWaveStart
    {
        public FightBufHeal2TeamOnWaveStart(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
        }

        protected override void OnWaveStart()
        {
            // Each actor in the owner's team list is healed by its own max HP times the
            // percentage.
            foreach (FightActor actor in m_battle.GetTeamActorList(m_ownerFightActor.TeamId))
            {
                actor.OnBufEventOnHeal(this, actor.MaxHP * m_healPercent / 100);
            }
        }
    }

    /// <summary>
    /// 持续回血的buff（参数列表0: 持续时间间隔(ms); 1: 1百分比上限血量 2:数值加血）
    /// </summary>
    internal class FightBufHealOverTime : FightBuf
    {
        private int m_period; //回血效果每次触发的时间间隔
        private int m_finalhealResult; //最终回血结果


        private int m_healValue; //加血值，可以是百分比的百分数，也可以是数值
        private int m_healType; //治疗类型: 1百分比回血, 2数值回血

        private int m_nextTrigerTime;

        public FightBufHealOverTime(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_period = m_confBufInfo.ParamList[0];
            m_healType = m_confBufInfo.ParamList[1];
            m_healValue = m_confBufInfo.ParamList[2];
            m_finalhealResult = 0;

            // Only types 1 and 2 are accepted, so a bad heal type fails at construction.
            if ((m_healType != 1) && (m_healType != 2))
            {
                throw new ProjectMException(string.Format("创建Buff对象(BuffId={0})时失败：ParamList中第二个参数必须填写 1(代表百分比回血)或2(代表指定数值回血)", m_confBufInfo.BuffId.ToString()));
            }
        }

        internal override void OnActive()
        {
            if (m_healType == 1)
            {
                // Ten-thousandths of max HP: MaxHP 5000 with value 300 heals 150 on each trigger,
                // and this amount is fixed at activation.
                m_finalhealResult = m_ownerFightActor.MaxHP * m_healValue / 10000;
            }
            else
            {
                // This path uses the source actor's attack, DamageAdd and HealMulti together with
                // the owner's HealRecvMulti, so a source actor is required.
                m_finalhealResult = Formula.CalcHotHeal(m_srcActor.CalcAttackFinal(), m_srcActor.GetPropertiesById(PropertiesId.DamageAdd), m_srcActor.GetPropertiesById(PropertiesId.HealMulti), m_healValue, m_ownerFightActor.GetPropertiesById(PropertiesId.HealRecvMulti));
            }

            m_ownerFightActor.EventOnTick += OnTick;
            // The first heal comes one full period after activation.
            m_nextTrigerTime = m_battle.CurrTime + m_period;
        }

        internal override void OnDetach()
        {
            m_ownerFightActor.EventOnTick -= OnTick;
        }

        private void OnTick(int detalTime)
        {
            // Fires at most once per tick and moves the next trigger forward by exactly one
            // period, the same scheduling as the damage-over-time buff.
            if (m_nextTrigerTime <= m_battle.CurrTime)
            {
                m_ownerFightActor.OnBufEventOnHeal(this, m_finalhealResult);
                m_nextTrigerTime += m_period;
            }
        }
    }

    /// <summary>
	/// 贯穿射击时触发，参数列表： 0：1次时伤害倍率；1：2次时伤害倍率；2：3次时伤害倍率；…………；N-1：N次时伤害倍率； N次后同N次
	/// </summary>
    internal class FightBufPenetrateShoot : FightBuf
    {
        private List<int> m_damageMultiList = new List<int>();
        public FightBufPenetrateShoot(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            // Copied once at construction; entry i is the multiplier for i+1 hits.
            foreach (int item in m_confBufInfo.ParamList)
            {
                m_damageMultiList.Add(item);
            }
        }

        /// <summary>
        /// 根据命中数量确定
        /// </summary>
        /// <param name="count">当前命中数量</param>
        /// <returns>万分比</returns>
        internal int GetDamageMultiByOnHitCount(int count)
        {
            // A non-positive count means no penetration yet and returns 10000, which is a
            // multiplier of 1.
            if (count <= 0)
            {
                return 10000;
            }

            // Counts beyond the list reuse its last entry: with [10000, 8000, 6000], a count of 5
            // returns 6000.
            if (count > m_damageMultiList.Count)
            {
                count = m_damageMultiList.Count;
            }

            // With an empty list, a positive count clamps to 0, and the indexer throws
            // ArgumentOutOfRangeException for index -1.
            return m_damageMultiList[count - 1];
        }

    }
    /// <summary>
	/// 属性修改的buff（参数列表：需要参考具体fightbuf类的构造函数）
	/// </summary>
    internal class FightBufPropertiesModify : FightBuf
    {
        /// <summary>
        /// 监测属性值是否可以用的条件,用于子类，如果是null，就直接返回属性值
        /// </summary>
        protected Func<bool> funTestPropertiesCond = null;

        public FightBufPropertiesModify(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
        }


        internal override int GetPropertiesById(PropertiesId propertiesId, out bool stable)
        {
            // Stays true unless a condition delegate exists and the configured value is nonzero.
            stable = true;
            bool baseStable;
            int value = 0;

            value = base.GetPropertiesById(propertiesId, out baseStable);
            // A zero value skips the condition entirely, so an absent property is reported as
            // stable.
            if (value != 0)
            {
                if (funTestPropertiesCond != null)
                {
                    // A set condition marks the result unstable even when the condition passes,
                    // because battle state can change it later.
                    stable = false;
                    if (funTestPropertiesCond())
                    {
                        return value;
                    }
                    return 0;

                }
                return value;
            }

            return 0;
        }
    }

    /// <summary>
    /// Gives the configured property values only while a PvE battle reports a boss wave.
    /// </summary>
    internal class FightBufPropertiesModifyByBossWave : FightBufPropertiesModify
    {
        public FightBufPropertiesModifyByBossWave(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            funTestPropertiesCond = TestPropertiesCond;
        }

        protected bool TestPropertiesCond()
        {
            // In any battle that is not a PveBattle, the condition is false and the buff
            // contributes nothing.
            PveBattle pveBattle = m_battle as PveBattle;
            if (pveBattle != null)
            {
                return pveBattle.IsInBossWave();
            }
            return false;
        }

    }
    /// <summary>
    /// 自身性别符合时修改属性(参数列表0: 性别, 1男 2女)
    /// </summary>
    internal class FightBufPropertiesModifyByCharacterSex : FightBufPropertiesModify
    {
        private int m_effectSex;
        public FightBufPropertiesModifyByCharacterSex(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_effectSex = confBufInfo.ParamList[0];
            // Only 1 or 2 is accepted, so the condition can never match every actor.
            if (m_effectSex != 1 && m_effectSex != 2)
            {
                throw new ProjectMException("create FightBufPropertiesModifyByCharacterSex failed: ConfBufInfo.ParamList[0] must be 1 or 2");
            }
            // The delegate is assigned after validation, so a buff that fails validation is never
            // created.
            funTestPropertiesCond = TestPropertiesCond;
        }

        protected virtual bool TestPropertiesCond()
        {
            if (m_ownerFightActor is CardFightActor)
            {
                return (m_ownerFightActor as CardFightActor).CardInfo.ConfCardInfo.CharacterSex == m_effectSex;
            }
            else if (m_ownerFightActor is MonsterFightActor)
            {
                return (m_ownerFightActor as MonsterFightActor).ConfMonsterInfo.MonsterSex == m_effectSex;
            }
            // Actors that are neither card nor monster actors never meet the condition.
            return false;
        }
    }

    /// <summary>
    /// 自身满足指定FightFlag时修改属性（参数列表0: FightFlag位集合）
    /// </summary>
    internal class FightBufPropertiesModifyByFightFlag : FightBufPropertiesModify
    {
        private uint m_fightFlagBitSet;
        public FightBufPropertiesModifyByFightFlag(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            // The configured int is cast to uint, so its bit pattern is kept as the flag set.
            m_fightFlagBitSet = (uint)m_confBufInfo.ParamList[0];
            funTestPropertiesCond = TestPropertiesCond;
        }

        protected bool TestPropertiesCond()
        {
            // Delegates to the owner's TestFightFlag, so any single shared bit satisfies the
            // condition.
            if (m_ownerFightActor.TestFightFlag(m_fightFlagBitSet))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// 队友击杀目标时，提供属性加成
    /// </summary>
    internal class FightBufPropertiesModifyByFriendKill : FightBufPropertiesModify
    {
        /// <summary>
        /// Snapshot taken in OnActive; the condition compares the live count against it.
        /// </summary>
        private int m_originFriendKillCount;

        public FightBufPropertiesModifyByFriendKill(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            funTestPropertiesCond = TestPropertiesCond;
        }

        internal override void OnActive()
        {
            // Records the kill count for the owner's EnemyTeamId at activation, so only increases
            // after that moment count.
            m_originFriendKillCount = m_battle.GetTeamKillCount(m_ownerFightActor.EnemyTeamId);
        }

        protected bool TestPropertiesCond()
        {
            // True once that count has grown by at least one since activation, and it stays true
            // for as long as the count stays higher.
            return (m_battle.GetTeamKillCount(m_ownerFightActor.EnemyTeamId) > m_originFriendKillCount);
        }


    }

    /// <summary>
    /// 监测自身HP是否满足条件
    /// </summary>
    internal class FightBufPropertiesModifyByHpCond : FightBufPropertiesModify
    {
        private LogicRelation m_hpLogicRelation;
        private int m_hpCondValue;

        public FightBufPropertiesModifyByHpCond(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            // ParamList[0] is cast to LogicRelation; a relation that none of the three cases
            // handles makes the condition always false.
            m_hpLogicRelation = (LogicRelation)m_confBufInfo.ParamList[0];
            m_hpCondValue = m_confBufInfo.ParamList[1];
            // The threshold is a whole percent from 1 to 100.
            if (m_hpCondValue <= 0 || m_hpCondValue > 100)
            {
                throw new ProjectMException("m_hpCondValue <= 0 || m_hpCondValue > 100 in FightBufPropertiesModifyByHpCond");
            }
            funTestPropertiesCond = TestPropertiesCond;
        }

        internal override int GetPropertiesById(PropertiesId propertiesId, out bool stable)
        {
            //触发属性暂时不允许修改当前生命值

            if (propertiesId == PropertiesId.HP || propertiesId == PropertiesId.HPAdd || propertiesId == PropertiesId.HPMulti || propertiesId == PropertiesId.HPPriorityMulti)
            {
                // Returning 0 here skips the base lookup and its condition, so HP-related ids from
                // this buff never have an effect.
                stable = true;
                return 0;
            }

            return base.GetPropertiesById(propertiesId, out stable);
        }


        protected bool TestPropertiesCond()
        {
            switch (m_hpLogicRelation)
            {
                // Exact match only: with a threshold of 50, an HP of 50% passes and 49% fails.
                case LogicRelation.Equal: return m_ownerFightActor.CurrHPPercent == m_hpCondValue;
                // Inclusive: a threshold of 30 passes at exactly 30%.
                case LogicRelation.GreaterThan: return m_ownerFightActor.CurrHPPercent >= m_hpCondValue;
                // Inclusive: with a threshold of 30, 30% passes and 31% fails.
                case LogicRelation.LowerThan: return m_ownerFightActor.CurrHPPercent <= m_hpCondValue;
            }
            return false;
        }
    }
}
