/*
 * Declares the protobuf-net messages for PVE: per-level and per-instance progress, a notify that
 * lists them, and request and ack pairs for battles, sweeps, buying back attempts and strength,
 * using items, star boxes and the adventure run. Each ack answers the request of the same stem
 * with a required Result, where 0 means success and negative values are the failures listed on
 * that ack; some acks also carry item lists or drop records. A battle start returns a seed, and
 * the end request that follows sends a ProPveBattleSimCtx back. The adventure messages all act on
 * one run, whose full state is held in ProAdventrueInfo. Every class keeps an extension store, so
 * unknown tags survive a round trip.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// Progress on one level. Every member is required, so false flags and zero counts are written
    /// out, and StarNum and the two daily counts are uint, so none of them can be negative.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProPveInstanceLevelInfo")]
    public class ProPveInstanceLevelInfo : IExtensible
    {

        private int _LevelId;
        private bool _IsLock;
        private bool _IsCompleted;
        /// <summary>
        /// uint here, while PveBattleEndAck sends StarNum as an int; for counts from 0 up, both
        /// produce the same varint bytes.
        /// </summary>
        private uint _StarNum;

        /// <summary>
        /// Both daily counts are uint varints, so a count of 3 takes one byte. The class holds no
        /// date, so when a day ends is decided by whatever fills these values.
        /// </summary>
        private uint _CompletedCountToday;
        private uint _RefreshCountToday;
        private IExtension extensionObject;

        public ProPveInstanceLevelInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties

        [ProtoMember(1, IsRequired = true, Name = @"LevelId", DataFormat = DataFormat.TwosComplement)]
        public int LevelId
        {
            get { return _LevelId; }
            set { _LevelId = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"IsLock", DataFormat = DataFormat.Default)]
        public bool IsLock
        {
            get { return _IsLock; }
            set { _IsLock = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"IsCompleted", DataFormat = DataFormat.Default)]
        public bool IsCompleted
        {
            get { return _IsCompleted; }
            set { _IsCompleted = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"StarNum", DataFormat = DataFormat.TwosComplement)]
        public uint StarNum
        {
            get { return _StarNum; }
            set { _StarNum = value; }
        }

        [ProtoMember(5, IsRequired = true, Name = @"CompletedCountToday", DataFormat = DataFormat.TwosComplement)]
        public uint CompletedCountToday
        {
            get { return _CompletedCountToday; }
            set { _CompletedCountToday = value; }
        }

        [ProtoMember(6, IsRequired = true, Name = @"RefreshCountToday", DataFormat = DataFormat.TwosComplement)]
        public uint RefreshCountToday
        {
            get { return _RefreshCountToday; }
            set { _RefreshCountToday = value; }
        }
        #endregion
    }


    /// <summary>
    /// One instance with its levels in three lists, Easy, Hard and Hell, each paired with a
    /// required uint counting the star bonuses taken for that list.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProPveInstanceInfo")]
    public class ProPveInstanceInfo : IExtensible
    {
        private int _InstanceId;
        /// <summary>
        /// Instance-wide lock, required and sent separately from each level's own IsLock.
        /// </summary>
        private bool _IsLock;

        /// <summary>
        /// The three lists sit at tags 3, 5 and 7, between their counters at 4, 6 and 8. Each list
        /// exists from construction and is filled by appending on decode.
        /// </summary>
        private readonly List<ProPveInstanceLevelInfo> _EasyLevelInfo = new List<ProPveInstanceLevelInfo>();

        private uint _EasyLevelStarBonusTaken;

        private readonly List<ProPveInstanceLevelInfo> _HardLevelInfo = new List<ProPveInstanceLevelInfo>();

        private uint _HardLevelStarBonusTaken;

        private readonly List<ProPveInstanceLevelInfo> _HellLevelInfo = new List<ProPveInstanceLevelInfo>();

        private uint _HellLevelStarBonusTaken;
        private IExtension extensionObject;

        public ProPveInstanceInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public int InstanceId
        {
            get { return _InstanceId; }
            set { _InstanceId = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"IsLock", DataFormat = DataFormat.Default)]
        public bool IsLock
        {
            get { return _IsLock; }
            set { _IsLock = value; }
        }

        [ProtoMember(3, Name = @"EasyLevelInfo", DataFormat = DataFormat.Default)]
        public List<ProPveInstanceLevelInfo> EasyLevelInfo
        {
            get { return _EasyLevelInfo; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"EasyLevelStarBonusTaken", DataFormat = DataFormat.TwosComplement)]
        public uint EasyLevelStarBonusTaken
        {
            get { return _EasyLevelStarBonusTaken; }
            set { _EasyLevelStarBonusTaken = value; }
        }

        [ProtoMember(5, Name = @"HardLevelInfo", DataFormat = DataFormat.Default)]
        public List<ProPveInstanceLevelInfo> HardLevelInfo
        {
            get { return _HardLevelInfo; }
        }

        [ProtoMember(6, IsRequired = true, Name = @"HardLevelStarBonusTaken", DataFormat = DataFormat.TwosComplement)]
        public uint HardLevelStarBonusTaken
        {
            get { return _HardLevelStarBonusTaken; }
            set { _HardLevelStarBonusTaken = value; }
        }

        [ProtoMember(7, Name = @"HellLevelInfo", DataFormat = DataFormat.Default)]
        public List<ProPveInstanceLevelInfo> HellLevelInfo
        {
            get { return _HellLevelInfo; }
        }

        [ProtoMember(8, IsRequired = true, Name = @"HellLevelStarBonusTaken", DataFormat = DataFormat.TwosComplement)]
        public uint HellLevelStarBonusTaken
        {
            get { return _HellLevelStarBonusTaken; }
            set { _HellLevelStarBonusTaken = value; }
        }
        #endregion
    }

    /// <summary>
    /// The player's PVE instances (all at login, the changed ones after a battle, sweep or purchase) and
    /// today's strength purchases.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerPveInfoNtf")]
    public class PlayerPveInfoNtf : IExtensible
    {
        /// <summary>
        /// Never null; each ProPveInstanceInfo decodes into this list in the order written, so a
        /// notify that carries fewer instances is simply a shorter list.
        /// </summary>
        private readonly List<ProPveInstanceInfo> _InstanceList = new List<ProPveInstanceInfo>();
        [ProtoMember(1, Name = @"InstanceList", DataFormat = DataFormat.Default)]
        public List<ProPveInstanceInfo> InstanceList { get { return _InstanceList; } }

        /// <summary>
        /// Required, so a count of 0 still goes out as tag 2 followed by one zero byte.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"StrengthSupplementCount", DataFormat = DataFormat.TwosComplement)]
        public int StrengthSupplementCount { get; set; }

        /// <summary>
        /// Unknown-field store, as in the other messages. Declaring it after the members changes
        /// nothing, because the wire layout follows tag numbers, not field order.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Asks to fight a level (or, with IsAdventure, the adventure's current fight); the server checks
    /// strength, lock and today's count.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PveBattleStartReq")]
    public class PveBattleStartReq : IExtensible
    {
        /// <summary>
        /// All four members are required, so a start with IsAdventure true still writes InstanceId,
        /// Difficulty and LevelId with whatever values they hold.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public int InstanceId { get; set; }

        /// <summary>
        /// Signed and required; values from 0 to 127 take one byte as a varint.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Difficulty", DataFormat = DataFormat.TwosComplement)]
        public int Difficulty { get; set; }

        [ProtoMember(3, IsRequired = true, Name = @"LevelId", DataFormat = DataFormat.TwosComplement)]
        public int LevelId { get; set; }

        [ProtoMember(4, IsRequired = true, Name = @"IsAdventure", DataFormat = DataFormat.Default)]
        public bool IsAdventure { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 with the seed both sides run the battle from; -1 locked, -2 strength, -3 count.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PveBattleStartAck")]
    public class PveBattleStartAck : IExtensible
    {
        /// <summary>
        /// Required, so Result 0 is written as a single zero byte after the tag, while each
        /// negative code takes ten bytes as a sign-extended varint.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        /// <summary>
        /// Required, so a failed start still writes a seed; as a plain varint, a negative seed
        /// takes ten bytes.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"RandomSeed", DataFormat = DataFormat.TwosComplement)]
        public int RandomSeed { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The record of the battle the last start began: its result and the player's inputs.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PveBattleEndReq")]
    public class PveBattleEndReq : IExtensible
    {
        /// <summary>
        /// Optional nested message with a setter. It is left off the wire while null, and a reader
        /// that finds no tag 1 gets null, so SimCtx must be checked before use.
        /// </summary>
        [ProtoMember(1, Name = @"SimCtx", DataFormat = DataFormat.Default)]
        public ProPveBattleSimCtx SimCtx { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 when the server's replay agrees with the record; BattleResult 1 win 2 lose, the stars
    /// won and what the win gave.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PveBattleEndAck")]
    public class PveBattleEndAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        /// <summary>
        /// Required like Result, so an outcome is sent even when Result is not 0.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"BattleResult", DataFormat = DataFormat.TwosComplement)]
        public int BattleResult { get; set; }

        [ProtoMember(3, IsRequired = true, Name = @"StarNum", DataFormat = DataFormat.TwosComplement)]
        public int StarNum { get; set; }

        /// <summary>
        /// Omitted while null, so an ack sent without a drop record decodes with DropInfo null.
        /// When present, its levels and lists follow ProFightDropInfo's own rules.
        /// </summary>
        [ProtoMember(4, Name = @"DropInfo", DataFormat = DataFormat.Default)]
        public ProFightDropInfo DropInfo { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Clears a completed level Count times without a battle.
    /// </summary>
    [Serializable, ProtoContract(Name = @"InstanceSweepReq")]
    public class InstanceSweepReq : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public int InstanceId { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"Difficulty", DataFormat = DataFormat.TwosComplement)]
        public int Difficulty { get; set; }

        [ProtoMember(3, IsRequired = true, Name = @"LevelId", DataFormat = DataFormat.TwosComplement)]
        public int LevelId { get; set; }

        /// <summary>
        /// Signed and written as a plain varint: a count of 10 takes one byte and a negative count
        /// ten.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"Count", DataFormat = DataFormat.TwosComplement)]
        public int Count { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 with one drop record per run; -1 not completed, -2 strength, -3 count.
    /// </summary>
    [Serializable, ProtoContract(Name = @"InstanceSweepAck")]
    public class InstanceSweepAck : IExtensible
    {
        /// <summary>
        /// Required; when it is not 0, DropInfo can be left empty, which costs nothing on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        /// <summary>
        /// Each run keeps its own ProFightDropInfo as a separate element. The message carries no
        /// total, so summing rewards across runs is left to the receiver.
        /// </summary>
        private readonly List<ProFightDropInfo> _DropInfo = new List<ProFightDropInfo>();
        [ProtoMember(2, Name = @"DropInfo", DataFormat = DataFormat.Default)]
        public List<ProFightDropInfo> DropInfo { get { return _DropInfo; } }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Buys back today's attempts of a level with gold.
    /// </summary>
    [Serializable, ProtoContract(Name = @"InstanceChallengeRefreshReq")]
    public class InstanceChallengeRefreshReq : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public int InstanceId { get; set; }

        /// <summary>
        /// Held as a uint, unlike the int Difficulty of the other requests; for values from 0 up,
        /// the varint on the wire is the same.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Difficulty", DataFormat = DataFormat.TwosComplement)]
        public uint Difficulty { get; set; }

        [ProtoMember(3, IsRequired = true, Name = @"LevelId", DataFormat = DataFormat.TwosComplement)]
        public int LevelId { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0; -1 no refresh left today, -2 too little gold.
    /// </summary>
    [Serializable, ProtoContract(Name = @"InstanceChallengeRefreshAck")]
    public class InstanceChallengeRefreshAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Buys strength (or energy) with gold.
    /// </summary>
    [Serializable, ProtoContract(Name = @"StrengthEnergySupplementReq")]
    public class StrengthEnergySupplementReq : IExtensible
    {
        /// <summary>
        /// Two independent required flags. The message itself allows both or neither to be true, so
        /// the handler decides what those cases mean.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"IsStrength", DataFormat = DataFormat.Default)]
        public bool IsStrength { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"IsEnergy", DataFormat = DataFormat.Default)]
        public bool IsEnergy { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0; -1 no purchase left today, -2 too little gold.
    /// </summary>
    [Serializable, ProtoContract(Name = @"StrengthEnergySupplementAck")]
    public class StrengthEnergySupplementAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Uses Count of an owned item.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ItemUseReq")]
    public class ItemUseReq : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"ItemId", DataFormat = DataFormat.TwosComplement)]
        public int ItemId { get; set; }

        /// <summary>
        /// Signed int, so 0 and negative counts can be sent; this class does not limit them.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Count", DataFormat = DataFormat.TwosComplement)]
        public int Count { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 with what the use gave; -1 too few owned, -2 the item has no use.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ItemUseAck")]
    public class ItemUseAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        /// <summary>
        /// Never null. The items the use gave decode in the order written, and a failed use can
        /// send the list empty, which costs no bytes.
        /// </summary>
        private readonly List<ProDropItemInfo> _ItemList = new List<ProDropItemInfo>();
        [ProtoMember(2, Name = @"ItemList", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemList { get { return _ItemList; } }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Claims a difficulty's star box.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PveInstanceStarBonusReq")]
    public class PveInstanceStarBonusReq : IExtensible
    {
        /// <summary>
        /// The three members together pick one box; all three are required and sent on every
        /// request.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public int InstanceId { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"Difficulty", DataFormat = DataFormat.TwosComplement)]
        public int Difficulty { get; set; }

        [ProtoMember(3, IsRequired = true, Name = @"BoxIndex", DataFormat = DataFormat.TwosComplement)]
        public int BoxIndex { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 with the box's contents; -1 too few stars, -2 already taken.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PveInstanceStarBonusAck")]
    public class PveInstanceStarBonusAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        /// <summary>
        /// Filled by appending on decode; an empty list adds no bytes.
        /// </summary>
        private readonly List<ProDropItemInfo> _ItemList = new List<ProDropItemInfo>();
        [ProtoMember(2, Name = @"ItemList", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemList { get { return _ItemList; } }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The player's adventure run. RoadEventList holds AdventrueEventType values, BonusTaken the way
    /// points whose box is taken.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProAdventrueInfo")]
    public class ProAdventrueInfo : IExtensible
    {
        /// <summary>
        /// All twelve scalars, at tags 1 to 12, are required and always written, so a fresh run
        /// still sends zeros. The five lists at tags 13 to 17 are optional and read back empty,
        /// never null.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
        public int State { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"CurrentEvent", DataFormat = DataFormat.TwosComplement)]
        public int CurrentEvent { get; set; }

        [ProtoMember(3, IsRequired = true, Name = @"Honour", DataFormat = DataFormat.TwosComplement)]
        public int Honour { get; set; }

        /// <summary>
        /// Both remaining-count members are required, so 0 left is sent explicitly rather than
        /// omitted.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"RebornCountLeftNum", DataFormat = DataFormat.TwosComplement)]
        public int RebornCountLeftNum { get; set; }

        [ProtoMember(5, IsRequired = true, Name = @"RefreshCountLeftNum", DataFormat = DataFormat.TwosComplement)]
        public int RefreshCountLeftNum { get; set; }

        [ProtoMember(6, IsRequired = true, Name = @"FightStar", DataFormat = DataFormat.TwosComplement)]
        public int FightStar { get; set; }

        [ProtoMember(7, IsRequired = true, Name = @"FightHonour", DataFormat = DataFormat.TwosComplement)]
        public int FightHonour { get; set; }

        [ProtoMember(8, IsRequired = true, Name = @"RewardHonour", DataFormat = DataFormat.TwosComplement)]
        public int RewardHonour { get; set; }

        [ProtoMember(9, IsRequired = true, Name = @"CurrentLevel", DataFormat = DataFormat.TwosComplement)]
        public int CurrentLevel { get; set; }

        /// <summary>
        /// PveLevelId, PveMonsterLevel and PveDifficulty are required ints, sent every time with
        /// whatever values they hold.
        /// </summary>
        [ProtoMember(10, IsRequired = true, Name = @"PveLevelId", DataFormat = DataFormat.TwosComplement)]
        public int PveLevelId { get; set; }

        [ProtoMember(11, IsRequired = true, Name = @"PveMonsterLevel", DataFormat = DataFormat.TwosComplement)]
        public int PveMonsterLevel { get; set; }

        [ProtoMember(12, IsRequired = true, Name = @"PveDifficulty", DataFormat = DataFormat.TwosComplement)]
        public int PveDifficulty { get; set; }

        /// <summary>
        /// A List&lt;int&gt; with TwosComplement and no IsPacked writes each element as its own tag
        /// byte plus varint, so three values below 128 cost six bytes.
        /// </summary>
        private readonly List<int> _HonourExchangeBufList = new List<int>();
        [ProtoMember(13, Name = @"HonourExchangeBufList", DataFormat = DataFormat.TwosComplement)]
        public List<int> HonourExchangeBufList { get { return _HonourExchangeBufList; } }

        private readonly List<int> _HonourBufList = new List<int>();
        [ProtoMember(14, Name = @"HonourBufList", DataFormat = DataFormat.TwosComplement)]
        public List<int> HonourBufList { get { return _HonourBufList; } }

        /// <summary>
        /// Elements keep the order they were added in, so a position in this list reads back as the
        /// same position on the other side.
        /// </summary>
        private readonly List<int> _RoadEventList = new List<int>();
        [ProtoMember(15, Name = @"RoadEventList", DataFormat = DataFormat.TwosComplement)]
        public List<int> RoadEventList { get { return _RoadEventList; } }

        /// <summary>
        /// Nothing here stops the same way point being added twice; a duplicate is written and read
        /// back as a second element.
        /// </summary>
        private readonly List<int> _BonusTaken = new List<int>();
        [ProtoMember(16, Name = @"BonusTaken", DataFormat = DataFormat.TwosComplement)]
        public List<int> BonusTaken { get { return _BonusTaken; } }

        /// <summary>
        /// Never null; holds ProDropItemInfo entries and is filled by appending on decode, like the
        /// other lists.
        /// </summary>
        private readonly List<ProDropItemInfo> _RewardItemList = new List<ProDropItemInfo>();
        [ProtoMember(17, Name = @"RewardItemList", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> RewardItemList { get { return _RewardItemList; } }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The adventure run as it now is; sent before every adventure ack and the adventure battle's end.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventrueInfoNtf")]
    public class AdventrueInfoNtf : IExtensible
    {
        /// <summary>
        /// Optional nested message: a notify sent with Info null carries no bytes for it, and the
        /// reader then gets null.
        /// </summary>
        [ProtoMember(1, Name = @"Info", DataFormat = DataFormat.Default)]
        public ProAdventrueInfo Info { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Asks for the adventure run.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventrueInfoReq")]
    public class AdventrueInfoReq : IExtensible
    {
        /// <summary>
        /// Has no members, so the message serializes to zero bytes and its type alone says what is
        /// asked. Fields with unknown tags still land in the extension store.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 after AdventrueInfoNtf.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventrueInfoAck")]
    public class AdventrueInfoAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Starts the run or, after a lost fight, spends a reborn: three roads to choose from.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventureRoadListReq")]
    public class AdventureRoadListReq : IExtensible
    {
        /// <summary>
        /// Empty like AdventrueInfoReq; AdventureGetRewardReq and AdventureRefreshReq below have no
        /// members either.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0; -1 not now, -2 no reborn left.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventureRoadListAck")]
    public class AdventureRoadListAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Takes the road at Index.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventureRoadChoooseReq")]
    public class AdventureRoadChoooseReq : IExtensible
    {
        /// <summary>
        /// Signed and required; as a plain varint, a negative Index would take ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
        public int Index { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0; -1 not choosing a road now.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventureRoadChoooseAck")]
    public class AdventureRoadChoooseAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Takes what the won fight or the event gave.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventureGetRewardReq")]
    public class AdventureGetRewardReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0; -1 nothing to take.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventureGetRewardAck")]
    public class AdventureGetRewardAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Buys the honour buff at Index of the offer, or skips (int.MaxValue).
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventureHonourExchangeReq")]
    public class AdventureHonourExchangeReq : IExtensible
    {
        /// <summary>
        /// int.MaxValue as a plain varint is five bytes, FF FF FF FF 07, so a skip costs four bytes
        /// more than Index 0.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
        public int Index { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0; -1 not offered now, -2 too little honour.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventureHonourExchangeAck")]
    public class AdventureHonourExchangeAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Starts the adventure again from its first way point.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventureRefreshReq")]
    public class AdventureRefreshReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0; -1 a box still to take, -2 no refresh left.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventureRefreshAck")]
    public class AdventureRefreshAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Claims the box of the reached special way point Level.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventureBonusBoxReq")]
    public class AdventureBonusBoxReq : IExtensible
    {
        /// <summary>
        /// Required, so Level 0 is sent too; values below 128 take one byte.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 with the box; -1 not reached or no box, -2 already taken.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AdventureBonusBoxAck")]
    public class AdventureBonusBoxAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        /// <summary>
        /// Never null; a refused claim can leave it empty, which adds nothing to the wire.
        /// </summary>
        private readonly List<ProDropItemInfo> _ItemList = new List<ProDropItemInfo>();
        [ProtoMember(2, Name = @"ItemList", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemList { get { return _ItemList; } }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
