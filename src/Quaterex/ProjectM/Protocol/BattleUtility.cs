/*
 * Describes what a battle gives: a per-card experience record and two reward summaries.
 * ProFightDropInfo is carried by PveBattleEndAck and InstanceSweepAck; the other summary is
 * ProPVPFightDropInfo. The two summaries hold the same player experience, money, point, level-up
 * and level fields, but under different tag numbers (PlayerExp is tag 3 in one and tag 2 in the
 * other), so bytes written as one type cannot be read as the other. Optional rewards are skipped
 * on the wire while they hold their defaults, and both player levels are required in both types.
 * Only ProFightDropInfo nests ProFightCardExp entries.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// Experience record for one card, keyed by CardInstanceId. All six members are required, so a
    /// card that gained nothing still sends every value, zeros included.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProFightCardExp")]
    public class ProFightCardExp : IExtensible
    {

        private ulong _CardInstanceId;
        /// <summary>
        /// Plain varint ints: a FightExp of 300 needs nine bits, so it takes two bytes, since each
        /// varint byte carries seven.
        /// </summary>
        private int _FightExp;
        private int _CurrentExp;
        private int _OrgExp;
        private int _OrgLevel;
        private int _LevelupCount;
        private IExtension extensionObject;

        public ProFightCardExp() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties

        [ProtoMember(1, IsRequired = true, Name = @"CardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong CardInstanceId
        {
            get { return _CardInstanceId; }
            set { _CardInstanceId = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"FightExp", DataFormat = DataFormat.TwosComplement)]
        public int FightExp
        {
            get { return _FightExp; }
            set { _FightExp = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"CurrentExp", DataFormat = DataFormat.TwosComplement)]
        public int CurrentExp
        {
            get { return _CurrentExp; }
            set { _CurrentExp = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"OrgExp", DataFormat = DataFormat.TwosComplement)]
        public int OrgExp
        {
            get { return _OrgExp; }
            set { _OrgExp = value; }
        }

        [ProtoMember(5, IsRequired = true, Name = @"OrgLevel", DataFormat = DataFormat.TwosComplement)]
        public int OrgLevel
        {
            get { return _OrgLevel; }
            set { _OrgLevel = value; }
        }

        [ProtoMember(6, IsRequired = true, Name = @"LevelupCount", DataFormat = DataFormat.TwosComplement)]
        public int LevelupCount
        {
            get { return _LevelupCount; }
            set { _LevelupCount = value; }
        }
        #endregion
    }

    /// <summary>
    /// Tags 1 and 2 are the item and card lists, 3 to 6 are optional values dropped while they are
    /// 0 or false, and 7 and 8 are the required levels, which are written even when 0.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProFightDropInfo")]
    public class ProFightDropInfo : IExtensible
    {
        private int _PlayerExp;

        /// <summary>
        /// Optional with default false: only a true flag adds bytes, and a reader that finds no tag
        /// 4 sees false.
        /// </summary>
        private bool _IsPlayerLevelUp;

        private int _GameMoney;

        private int _LegacyPoint;

        /// <summary>
        /// Both lists are created here and only filled by appending, so a battle with no drops or
        /// no card experience reads back as empty lists, never null.
        /// </summary>
        private readonly List<ProDropItemInfo> _ItemDrop = new List<ProDropItemInfo>();

        private readonly List<ProFightCardExp> _CardExp = new List<ProFightCardExp>();

        private int _OrgPlayerLevel;
        private int _NewPlayerLevel;
        private IExtension extensionObject;

        public ProFightDropInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        [ProtoMember(1, Name = @"ItemDrop", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemDrop
        {
            get { return _ItemDrop; }
        }

        [ProtoMember(2, Name = @"CardExp", DataFormat = DataFormat.Default)]
        public List<ProFightCardExp> CardExp
        {
            get { return _CardExp; }
        }

        /// <summary>
        /// 玩家战斗经验获得
        /// </summary>
        [DefaultValue(default(int))]
        [ProtoMember(3, IsRequired = false, Name = @"PlayerExp", DataFormat = DataFormat.TwosComplement)]
        public int PlayerExp
        {
            get { return _PlayerExp; }
            set { _PlayerExp = value; }
        }

        /// <summary>
        /// 是否升级
        /// </summary>
        [DefaultValue(default(bool))]
        [ProtoMember(4, IsRequired = false, Name = @"IsPlayerLevelUp", DataFormat = DataFormat.Default)]
        public bool IsPlayerLevelUp
        {
            get { return _IsPlayerLevelUp; }
            set { _IsPlayerLevelUp = value; }
        }

        /// <summary>
        /// 游戏币奖励
        /// </summary>
        [DefaultValue(default(int))]
        [ProtoMember(5, IsRequired = false, Name = @"GameMoney", DataFormat = DataFormat.TwosComplement)]
        public int GameMoney
        {
            get { return _GameMoney; }
            set { _GameMoney = value; }
        }


        /// <summary>
        /// 道馆勇士累积积分
        /// </summary>
        [DefaultValue(default(int))]
        [ProtoMember(6, IsRequired = false, Name = @"LegacyPoint", DataFormat = DataFormat.TwosComplement)]
        public int LegacyPoint
        {
            get { return _LegacyPoint; }
            set { _LegacyPoint = value; }
        }

        [ProtoMember(7, IsRequired = true, Name = @"OrgPlayerLevel", DataFormat = DataFormat.TwosComplement)]
        public int OrgPlayerLevel
        {
            get { return _OrgPlayerLevel; }
            set { _OrgPlayerLevel = value; }
        }

        [ProtoMember(8, IsRequired = true, Name = @"NewPlayerLevel", DataFormat = DataFormat.TwosComplement)]
        public int NewPlayerLevel
        {
            get { return _NewPlayerLevel; }
            set { _NewPlayerLevel = value; }
        }
        #endregion
    }

    /// <summary>
    /// PVP counterpart without card experience, with RandomDrop as its only list. Its tags run
    /// RandomDrop 1, PlayerExp 2, GameMoney 3, LegacyPoint 4, IsPlayerLevelUp 5 and the two levels
    /// 6 and 7.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProPVPFightDropInfo")]
    public class ProPVPFightDropInfo : IExtensible
    {
        private int _PlayerExp;

        private int _GameMoney;

        private int _LegacyPoint;

        /// <summary>
        /// In ProFightDropInfo this flag is tag 4; here it is tag 5, after LegacyPoint. Moving it
        /// would change how existing bytes decode.
        /// </summary>
        private bool _IsPlayerLevelUp;

        /// <summary>
        /// Never null; protobuf-net appends each decoded ProDropItemInfo in wire order.
        /// </summary>
        private readonly List<ProDropItemInfo> _RandomDrop = new List<ProDropItemInfo>();
        /// <summary>
        /// Required like the levels of ProFightDropInfo, so both levels are sent even when they are
        /// equal or 0.
        /// </summary>
        private int _OrgPlayerLevel;
        private int _NewPlayerLevel;
        private IExtension extensionObject;

        public ProPVPFightDropInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        [ProtoMember(1, Name = @"RandomDrop", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> RandomDrop
        {
            get { return _RandomDrop; }
        }

        /// <summary>
        /// 玩家战斗经验获得
        /// </summary>
        [DefaultValue(default(int))]
        [ProtoMember(2, IsRequired = false, Name = @"PlayerExp", DataFormat = DataFormat.TwosComplement)]
        public int PlayerExp
        {
            get { return _PlayerExp; }
            set { _PlayerExp = value; }
        }

        /// <summary>
        /// 游戏币奖励
        /// </summary>
        [DefaultValue(default(int))]
        [ProtoMember(3, IsRequired = false, Name = @"GameMoney", DataFormat = DataFormat.TwosComplement)]
        public int GameMoney
        {
            get { return _GameMoney; }
            set { _GameMoney = value; }
        }


        /// <summary>
        /// 道馆勇士累积积分
        /// </summary>
        [DefaultValue(default(int))]
        [ProtoMember(4, IsRequired = false, Name = @"LegacyPoint", DataFormat = DataFormat.TwosComplement)]
        public int LegacyPoint
        {
            get { return _LegacyPoint; }
            set { _LegacyPoint = value; }
        }

        /// <summary>
        /// 是否升级
        /// </summary>
        [DefaultValue(default(bool))]
        [ProtoMember(5, IsRequired = false, Name = @"IsPlayerLevelUp", DataFormat = DataFormat.Default)]
        public bool IsPlayerLevelUp
        {
            get { return _IsPlayerLevelUp; }
            set { _IsPlayerLevelUp = value; }
        }

        [ProtoMember(6, IsRequired = true, Name = @"OrgPlayerLevel", DataFormat = DataFormat.TwosComplement)]
        public int OrgPlayerLevel
        {
            get { return _OrgPlayerLevel; }
            set { _OrgPlayerLevel = value; }
        }

        [ProtoMember(7, IsRequired = true, Name = @"NewPlayerLevel", DataFormat = DataFormat.TwosComplement)]
        public int NewPlayerLevel
        {
            get { return _NewPlayerLevel; }
            set { _NewPlayerLevel = value; }
        }
        #endregion
    }
}
