/*
 * Defines protobuf-net message classes for arena and PVP data: a ranked opponent with its battle
 * team, one line of a PVP record list, the data of one PVP fight, a rob target and the state of an
 * active PVE instance. Each class keeps its values in private fields behind properties, and the
 * ProtoMember tag numbers on those properties fix the layout on the wire. Each class also keeps an
 * IExtension slot, so fields with tags it does not declare are kept rather than dropped. Team
 * lists are created with the object and exposed without a setter, so decoding fills them by
 * appending and callers never see null. The classes hold no logic and share no state, but both
 * ends of a connection must use the same tag numbers.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// One ranking entry. User id, Rank, PlayerLevel and PlayerName are required, so protobuf-net
    /// writes all four on every serialize even when they hold 0. BattleTeam has no IsRequired, so
    /// it adds nothing to the wire when the list is empty.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProArenaPlayerRankInfo")]
    public class ProArenaPlayerRankInfo : IExtensible
    {
        private string _PlayerUserId;
        private int _Rank;
        private uint _PlayerLevel;
        private string _PlayerName;

        /// <summary>
        /// Readonly and created with the object, so BattleTeam is never null. Decoding appends each
        /// slot in wire order, and merging a second message into the same instance adds its slots
        /// after the existing ones.
        /// </summary>
        private readonly List<ProBattleSlotInfo> _BattleTeam = new List<ProBattleSlotInfo>();
        /// <summary>
        /// Store for fields whose tags this class does not declare, kept so that a later serialize
        /// writes them back out. It stays null until protobuf-net asks for it with createIfMissing
        /// true.
        /// </summary>
        private IExtension extensionObject;

        public ProArenaPlayerRankInfo() { }

        /// <summary>
        /// Called by protobuf-net during reads and writes. With false it returns the current store
        /// or null; with true it creates a store on first use and returns that same store on later
        /// calls.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        /// <summary>
        /// Members are matched by tag number, not by name, so changing a tag here breaks reading
        /// data written with the old one. Name only labels the field in a schema.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"PlayerUserId", DataFormat = DataFormat.Default)]
        public string PlayerUserId
        {
            get { return _PlayerUserId; }
            set { _PlayerUserId = value; }
        }

        /// <summary>
        /// TwosComplement writes a plain varint, so Rank 5 takes one byte. A negative rank is
        /// sign-extended to 64 bits and takes ten bytes.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Rank", DataFormat = DataFormat.TwosComplement)]
        public int Rank
        {
            get { return _Rank; }
            set { _Rank = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"PlayerLevel", DataFormat = DataFormat.TwosComplement)]
        public uint PlayerLevel
        {
            get { return _PlayerLevel; }
            set { _PlayerLevel = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"PlayerName", DataFormat = DataFormat.Default)]
        public string PlayerName
        {
            get { return _PlayerName; }
            set { _PlayerName = value; }
        }

        /// <summary>
        /// Getter only: protobuf-net fills the existing list instead of assigning a new one, so a
        /// message without tag 5 decodes to an empty team, not null.
        /// </summary>
        [ProtoMember(5, Name = @"BattleTeam", DataFormat = DataFormat.Default)]
        public List<ProBattleSlotInfo> BattleTeam
        {
            get { return _BattleTeam; }
        }
        #endregion
    }

    /// <summary>
    /// One line of a PVP record list. It holds a required result, instance id, SelfTeamId and a
    /// level, name and leader card id for each of two sides, told apart by the suffix 0 or 1. It
    /// also holds the fight time and PVPFightType, then three optional parameters.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProPVPRecordListBriefInfo")]
    public class ProPVPRecordListBriefInfo : IExtensible
    {
        private int _Result;

        /// <summary>
        /// A ulong written as a plain varint: small ids take a byte or two, and ids at or above
        /// 2^63 take the full ten bytes.
        /// </summary>
        private ulong _InstanceId;

        private int _SelfTeamId;

        private uint _PlayerLevel0;
        private string _PlayerName0;

        private int _Team0LeaderCardId;
        private uint _PlayerLevel1;
        private string _PlayerName1;

        private int _Team1LeaderCardId;
        /// <summary>
        /// Written as a varint, so a value of 1,000,000 takes three bytes: it needs 20 bits, and
        /// each varint byte carries seven.
        /// </summary>
        private long _FightTime;
        private int _PVPFightType;
        /// <summary>
        /// Backs RecordParam at tag 12. With IsRequired false and DefaultValue 0, protobuf-net
        /// leaves it off the wire while it is 0. A reader that finds no tag 12 keeps 0, so an
        /// explicit 0 and an absent value read the same.
        /// </summary>
        private int _RecordParam;
        private int _RecordParam2;

        /// <summary>
        /// RecordParam2 at tag 13 and RecordParam3 at tag 14 follow the same optional rule as
        /// RecordParam, so all three cost nothing on the wire while they are 0.
        /// </summary>
        private int _RecordParam3;
        private IExtension extensionObject;

        public ProPVPRecordListBriefInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId
        {
            get { return _InstanceId; }
            set { _InstanceId = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"SelfTeamId", DataFormat = DataFormat.TwosComplement)]
        public int SelfTeamId
        {
            get { return _SelfTeamId; }
            set { _SelfTeamId = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"PlayerLevel0", DataFormat = DataFormat.TwosComplement)]
        public uint PlayerLevel0
        {
            get { return _PlayerLevel0; }
            set { _PlayerLevel0 = value; }
        }

        [ProtoMember(5, IsRequired = true, Name = @"PlayerName0", DataFormat = DataFormat.Default)]
        public string PlayerName0
        {
            get { return _PlayerName0; }
            set { _PlayerName0 = value; }
        }

        [ProtoMember(6, IsRequired = true, Name = @"Team0LeaderCardId", DataFormat = DataFormat.TwosComplement)]
        public int Team0LeaderCardId
        {
            get { return _Team0LeaderCardId; }
            set { _Team0LeaderCardId = value; }
        }

        [ProtoMember(7, IsRequired = true, Name = @"PlayerLevel1", DataFormat = DataFormat.TwosComplement)]
        public uint PlayerLevel1
        {
            get { return _PlayerLevel1; }
            set { _PlayerLevel1 = value; }
        }

        [ProtoMember(8, IsRequired = true, Name = @"PlayerName1", DataFormat = DataFormat.Default)]
        public string PlayerName1
        {
            get { return _PlayerName1; }
            set { _PlayerName1 = value; }
        }

        [ProtoMember(9, IsRequired = true, Name = @"Team1LeaderCardId", DataFormat = DataFormat.TwosComplement)]
        public int Team1LeaderCardId
        {
            get { return _Team1LeaderCardId; }
            set { _Team1LeaderCardId = value; }
        }

        [ProtoMember(10, IsRequired = true, Name = @"FightTime", DataFormat = DataFormat.TwosComplement)]
        public long FightTime
        {
            get { return _FightTime; }
            set { _FightTime = value; }
        }

        [ProtoMember(11, IsRequired = true, Name = @"PVPFightType", DataFormat = DataFormat.TwosComplement)]
        public int PVPFightType
        {
            get { return _PVPFightType; }
            set { _PVPFightType = value; }
        }

        ///<summary>
        ///战斗附加参数1
        ///</summary>
        [DefaultValue(default(int))]
        [ProtoMember(12, IsRequired = false, Name = @"RecordParam", DataFormat = DataFormat.TwosComplement)]
        public int RecordParam
        {
            get { return _RecordParam; }
            set { _RecordParam = value; }
        }

        ///<summary>
        ///战斗附加参数2
        ///</summary>
        [DefaultValue(default(int))]
        [ProtoMember(13, IsRequired = false, Name = @"RecordParam2", DataFormat = DataFormat.TwosComplement)]
        public int RecordParam2
        {
            get { return _RecordParam2; }
            set { _RecordParam2 = value; }
        }

        ///<summary>
        ///战斗附加参数3
        ///</summary>
        [DefaultValue(default(int))]
        [ProtoMember(14, IsRequired = false, Name = @"RecordParam3", DataFormat = DataFormat.TwosComplement)]
        public int RecordParam3
        {
            get { return _RecordParam3; }
            set { _RecordParam3 = value; }
        }
        #endregion
    }

    /// <summary>
    /// The data of one PVP fight: a required result, instance id, RandomSeed and FightTime, plus
    /// the slot lists of Team0 and Team1 under their own tags.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProPVPFightInfo")]
    public class ProPVPFightInfo : IExtensible
    {
        private int _Result;

        private ulong _InstanceId;

        /// <summary>
        /// Written as a plain varint: a non-negative seed takes at most five bytes and a negative
        /// one ten, because negative ints are sign-extended to 64 bits.
        /// </summary>
        private int _RandomSeed;

        /// <summary>
        /// Team0 uses tag 4 and Team1 tag 5, so each side's slots decode back into their own list
        /// in the order written. Both lists exist from construction and are never null.
        /// </summary>
        private readonly List<ProBattleSlotInfo> _Team0 = new List<ProBattleSlotInfo>();

        private readonly List<ProBattleSlotInfo> _Team1 = new List<ProBattleSlotInfo>();
        private long _FightTime;
        private IExtension extensionObject;

        public ProPVPFightInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId
        {
            get { return _InstanceId; }
            set { _InstanceId = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"RandomSeed", DataFormat = DataFormat.TwosComplement)]
        public int RandomSeed
        {
            get { return _RandomSeed; }
            set { _RandomSeed = value; }
        }

        [ProtoMember(4, Name = @"Team0", DataFormat = DataFormat.Default)]
        public List<ProBattleSlotInfo> Team0
        {
            get { return _Team0; }
        }

        [ProtoMember(5, Name = @"Team1", DataFormat = DataFormat.Default)]
        public List<ProBattleSlotInfo> Team1
        {
            get { return _Team1; }
        }

        [ProtoMember(6, IsRequired = true, Name = @"FightTime", DataFormat = DataFormat.TwosComplement)]
        public long FightTime
        {
            get { return _FightTime; }
            set { _FightTime = value; }
        }
        #endregion
    }

    /// <summary>
    /// One rob target: user id, an unsigned Index, level, name, battle team, the IsRobotNpc flag
    /// and RobSuccessRate. Every member except BattleTeam is required and is written even at its
    /// default.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProKongfuRobPlayerInfo")]
    public class ProKongfuRobPlayerInfo : IExtensible
    {
        private string _PlayerUserId;
        private uint _Index;
        private uint _PlayerLevel;
        private string _PlayerName;

        private readonly List<ProBattleSlotInfo> _BattleTeam = new List<ProBattleSlotInfo>();

        /// <summary>
        /// A required bool is sent as a one-byte varint, 0 or 1, even when false, so false is
        /// stated on the wire rather than taken from a missing field.
        /// </summary>
        private bool _IsRobotNpc;

        private int _RobSuccessRate;
        private IExtension extensionObject;

        public ProKongfuRobPlayerInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        [ProtoMember(1, IsRequired = true, Name = @"PlayerUserId", DataFormat = DataFormat.Default)]
        public string PlayerUserId
        {
            get { return _PlayerUserId; }
            set { _PlayerUserId = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
        public uint Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"PlayerLevel", DataFormat = DataFormat.TwosComplement)]
        public uint PlayerLevel
        {
            get { return _PlayerLevel; }
            set { _PlayerLevel = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"PlayerName", DataFormat = DataFormat.Default)]
        public string PlayerName
        {
            get { return _PlayerName; }
            set { _PlayerName = value; }
        }

        [ProtoMember(5, Name = @"BattleTeam", DataFormat = DataFormat.Default)]
        public List<ProBattleSlotInfo> BattleTeam
        {
            get { return _BattleTeam; }
        }

        [ProtoMember(6, IsRequired = true, Name = @"IsRobotNpc", DataFormat = DataFormat.Default)]
        public bool IsRobotNpc
        {
            get { return _IsRobotNpc; }
            set { _IsRobotNpc = value; }
        }

        [ProtoMember(7, IsRequired = true, Name = @"RobSuccessRate", DataFormat = DataFormat.TwosComplement)]
        public int RobSuccessRate
        {
            get { return _RobSuccessRate; }
            set { _RobSuccessRate = value; }
        }
        #endregion
    }

    /// <summary>
    /// State of one active PVE instance. ActiveInstanceId and IsOpen are always written.
    /// RewardBonus and ChallengeCountLeft are optional with default 0 and are dropped from the wire
    /// whenever they are 0.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProPVEActiveInstanceInfo")]
    public class ProPVEActiveInstanceInfo : IExtensible
    {

        private int _ActiveInstanceId;
        private bool _IsOpen;
        private int _RewardBonus;
        /// <summary>
        /// Because 0 is the declared default, a message with no tag 4 and one that sent 0 both read
        /// back as 0 left.
        /// </summary>
        private int _ChallengeCountLeft;
        private IExtension extensionObject;

        public ProPVEActiveInstanceInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties

        [ProtoMember(1, IsRequired = true, Name = @"ActiveInstanceId", DataFormat = DataFormat.TwosComplement)]
        public int ActiveInstanceId
        {
            get { return _ActiveInstanceId; }
            set { _ActiveInstanceId = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"IsOpen", DataFormat = DataFormat.Default)]
        public bool IsOpen
        {
            get { return _IsOpen; }
            set { _IsOpen = value; }
        }

        [DefaultValue(default(int))]
        [ProtoMember(3, IsRequired = false, Name = @"RewardBonus", DataFormat = DataFormat.TwosComplement)]
        public int RewardBonus
        {
            get { return _RewardBonus; }
            set { _RewardBonus = value; }
        }

        [DefaultValue(default(int))]
        [ProtoMember(4, IsRequired = false, Name = @"ChallengeCountLeft", DataFormat = DataFormat.TwosComplement)]
        public int ChallengeCountLeft
        {
            get { return _ChallengeCountLeft; }
            set { _ChallengeCountLeft = value; }
        }
        #endregion
    }
}
