/*
 * Defines the protobuf-net messages for guilds: a brief entry for a guild list, the detail of one
 * guild with its members, and one member record. ProGuildDetailInfo holds ProGuildMemberInfo
 * entries in a repeated field, so one detail message carries the whole roster. All three classes
 * are field-backed holders without logic. Every field except the member list is required and is
 * written even when it holds its default. Fields with unknown tags are kept in each class's
 * extension object.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// One guild in the guild list: id, name, level, fight power, chief and member count.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProGuildBriefInfo")]
    public class ProGuildBriefInfo : IExtensible
    {
        /// <summary>
        /// GuildId is a string here and in ProGuildDetailInfo, so an id taken from the list can be
        /// compared directly with a detail's id.
        /// </summary>
        private string _GuildId;
        private string _GuildName;
        private int _GuildLevel;
        private int _GuildFightPower;
        private string _CEOName;
        /// <summary>
        /// CEOLevel is uint while GuildLevel is int; assigning one to the other needs a cast, and a
        /// negative int cast to uint wraps to a large value.
        /// </summary>
        private uint _CEOLevel;
        /// <summary>
        /// Member count and cap are two separate fields, and nothing in the class keeps the count
        /// at or below the cap; a full guild such as 20 of 20 is seen only by comparing them.
        /// </summary>
        private int _GuildMemberCount;
        private int _GuildMemberMax;
        private IExtension extensionObject;

        public ProGuildBriefInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        /// <summary>
        /// Tag numbers, not property names, identify fields on the wire; changing a number breaks
        /// old messages, while renaming a property does not.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"GuildId", DataFormat = DataFormat.Default)]
        public string GuildId
        {
            get { return _GuildId; }
            set { _GuildId = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"GuildName", DataFormat = DataFormat.Default)]
        public string GuildName
        {
            get { return _GuildName; }
            set { _GuildName = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"GuildLevel", DataFormat = DataFormat.TwosComplement)]
        public int GuildLevel
        {
            get { return _GuildLevel; }
            set { _GuildLevel = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"GuildFightPower", DataFormat = DataFormat.TwosComplement)]
        public int GuildFightPower
        {
            get { return _GuildFightPower; }
            set { _GuildFightPower = value; }
        }

        /// <summary>
        /// Required string: it is written even when it is empty, so an empty name goes out as a
        /// zero-length field rather than being left out.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"CEOName", DataFormat = DataFormat.Default)]
        public string CEOName
        {
            get { return _CEOName; }
            set { _CEOName = value; }
        }

        [ProtoMember(6, IsRequired = true, Name = @"CEOLevel", DataFormat = DataFormat.TwosComplement)]
        public uint CEOLevel
        {
            get { return _CEOLevel; }
            set { _CEOLevel = value; }
        }

        [ProtoMember(7, IsRequired = true, Name = @"GuildMemberCount", DataFormat = DataFormat.TwosComplement)]
        public int GuildMemberCount
        {
            get { return _GuildMemberCount; }
            set { _GuildMemberCount = value; }
        }

        [ProtoMember(8, IsRequired = true, Name = @"GuildMemberMax", DataFormat = DataFormat.TwosComplement)]
        public int GuildMemberMax
        {
            get { return _GuildMemberMax; }
            set { _GuildMemberMax = value; }
        }
        #endregion
    }

    /// <summary>
    /// The player's own guild: its figures, notice and members.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProGuildDetailInfo")]
    public class ProGuildDetailInfo : IExtensible
    {
        private string _GuildId;
        private string _Name;
        private int _Level;
        private int _Exp;
        /// <summary>
        /// MemberCount is sent on its own and is not derived from MemberList; nothing here keeps it
        /// equal to MemberList.Count.
        /// </summary>
        private int _MemberCount;
        private int _MemberMax;
        private int _TotalFightPower;
        private string _Notice;
        /// <summary>
        /// Readonly and created along with the object. Because the property has no setter, the
        /// serializer adds decoded members into this list, and merging a second message into the
        /// same instance appends to it rather than replacing it.
        /// </summary>
        private readonly List<ProGuildMemberInfo> _MemberList = new List<ProGuildMemberInfo>();
        private IExtension extensionObject;

        /// <summary>
        /// The serializer creates instances through this parameterless constructor, which also
        /// gives MemberList its empty list.
        /// </summary>
        public ProGuildDetailInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        [ProtoMember(1, IsRequired = true, Name = @"GuildId", DataFormat = DataFormat.Default)]
        public string GuildId
        {
            get { return _GuildId; }
            set { _GuildId = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"Exp", DataFormat = DataFormat.TwosComplement)]
        public int Exp
        {
            get { return _Exp; }
            set { _Exp = value; }
        }

        [ProtoMember(5, IsRequired = true, Name = @"MemberCount", DataFormat = DataFormat.TwosComplement)]
        public int MemberCount
        {
            get { return _MemberCount; }
            set { _MemberCount = value; }
        }

        [ProtoMember(6, IsRequired = true, Name = @"MemberMax", DataFormat = DataFormat.TwosComplement)]
        public int MemberMax
        {
            get { return _MemberMax; }
            set { _MemberMax = value; }
        }

        [ProtoMember(7, IsRequired = true, Name = @"TotalFightPower", DataFormat = DataFormat.TwosComplement)]
        public int TotalFightPower
        {
            get { return _TotalFightPower; }
            set { _TotalFightPower = value; }
        }

        [ProtoMember(8, IsRequired = true, Name = @"Notice", DataFormat = DataFormat.Default)]
        public string Notice
        {
            get { return _Notice; }
            set { _Notice = value; }
        }

        /// <summary>
        /// Not required: an empty roster writes nothing for tag 9 and decodes as an empty list,
        /// never as null.
        /// </summary>
        [ProtoMember(9, Name = @"MemberList", DataFormat = DataFormat.Default)]
        public List<ProGuildMemberInfo> MemberList
        {
            get { return _MemberList; }
        }
        #endregion
    }

    /// <summary>
    /// One guild member; LastOnlineTime is the time value GuildDetailInfoUITak.GetTimeString reads.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProGuildMemberInfo")]
    public class ProGuildMemberInfo : IExtensible
    {
        private string _Name;
        /// <summary>
        /// Level is uint, as CEOLevel is in ProGuildBriefInfo, while TitleId and the exp figures
        /// are signed ints.
        /// </summary>
        private uint _Level;
        private int _TitleId;
        private int _FightPower;
        private int _TotalProvideExp;
        /// <summary>
        /// SevenDayProvideExp is a required field separate from TotalProvideExp; nothing here
        /// checks that it is no larger than the total.
        /// </summary>
        private int _SevenDayProvideExp;
        /// <summary>
        /// Stored as long, so it holds 64-bit time values that would overflow an int; on the wire
        /// it is a varint of up to ten bytes.
        /// </summary>
        private long _LastOnlineTime;
        /// <summary>
        /// A single card id for the member's battle team, not a list of slots like the ones other
        /// team messages use.
        /// </summary>
        private int _BattleTeamCardId;
        private string _UserId;
        /// <summary>
        /// Holds fields from the wire that have no member here, so they survive a decode and
        /// re-encode of a member record.
        /// </summary>
        private IExtension extensionObject;

        public ProGuildMemberInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        [ProtoMember(1, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public uint Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"TitleId", DataFormat = DataFormat.TwosComplement)]
        public int TitleId
        {
            get { return _TitleId; }
            set { _TitleId = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"FightPower", DataFormat = DataFormat.TwosComplement)]
        public int FightPower
        {
            get { return _FightPower; }
            set { _FightPower = value; }
        }

        [ProtoMember(5, IsRequired = true, Name = @"TotalProvideExp", DataFormat = DataFormat.TwosComplement)]
        public int TotalProvideExp
        {
            get { return _TotalProvideExp; }
            set { _TotalProvideExp = value; }
        }

        [ProtoMember(6, IsRequired = true, Name = @"SevenDayProvideExp", DataFormat = DataFormat.TwosComplement)]
        public int SevenDayProvideExp
        {
            get { return _SevenDayProvideExp; }
            set { _SevenDayProvideExp = value; }
        }

        [ProtoMember(7, IsRequired = true, Name = @"LastOnlineTime", DataFormat = DataFormat.TwosComplement)]
        public long LastOnlineTime
        {
            get { return _LastOnlineTime; }
            set { _LastOnlineTime = value; }
        }

        [ProtoMember(8, IsRequired = true, Name = @"BattleTeamCardId", DataFormat = DataFormat.TwosComplement)]
        public int BattleTeamCardId
        {
            get { return _BattleTeamCardId; }
            set { _BattleTeamCardId = value; }
        }

        /// <summary>
        /// The member's id, which GuildPromotionReq and GuildMemberObserveReq name.
        /// </summary>
        [ProtoMember(9, IsRequired = true, Name = @"UserId", DataFormat = DataFormat.Default)]
        public string UserId
        {
            // Tag 9 is the highest number used in this message, so a new field needs a number that
            // is not taken yet, such as 10, to stay readable by both sides.
            get { return _UserId; }
            set { _UserId = value; }
        }
        #endregion
    }
}
