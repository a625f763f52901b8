using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// One item given to the player: its ItemType as an int, its config id and the count.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProDropItemInfo")]
    public class ProDropItemInfo : IExtensible
    {
        private int _Type;
        private int _Id;
        private int _Num;
        private IExtension extensionObject;

        public ProDropItemInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        [ProtoMember(1, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public int Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"Num", DataFormat = DataFormat.TwosComplement)]
        public int Num
        {
            get { return _Num; }
            set { _Num = value; }
        }
        #endregion
    }

    /// <summary>
    /// One slot of a team on show (arena, robbery, guild member): the card in it, in slot order.
    /// The PVP battle reads CardId; whatever else the server sends is kept through IExtensible.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProBattleSlotInfo")]
    public class ProBattleSlotInfo : IExtensible
    {
        private int _CardId;
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [ProtoMember(1, IsRequired = true, Name = @"CardId", DataFormat = DataFormat.TwosComplement)]
        public int CardId
        {
            get { return _CardId; }
            set { _CardId = value; }
        }
    }

    /// <summary>
    /// One dao chang ranking entry. No file reads its fields yet.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProDaoChangPlayerRankInfo")]
    public class ProDaoChangPlayerRankInfo : IExtensible
    {
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One player input of a PVE battle record: the battle time (ms) it ran at, its
    /// PlayerInputCmdType as an int and its int parameters.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProPlayerInputCmd")]
    public class ProPlayerInputCmd : IExtensible
    {
        private int _Time;
        private int _CmdType;
        private readonly List<int> _ParamList = new List<int>();
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [ProtoMember(1, IsRequired = true, Name = @"Time", DataFormat = DataFormat.TwosComplement)]
        public int Time
        {
            get { return _Time; }
            set { _Time = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"CmdType", DataFormat = DataFormat.TwosComplement)]
        public int CmdType
        {
            get { return _CmdType; }
            set { _CmdType = value; }
        }

        [ProtoMember(3, Name = @"ParamList", DataFormat = DataFormat.TwosComplement)]
        public List<int> ParamList
        {
            get { return _ParamList; }
        }
    }

    /// <summary>
    /// One guild log entry: what happened (GuildEventType), to which member, and when (DateTime ticks,
    /// as ProGuildMemberInfo.LastOnlineTime).
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProGuildEventInfo")]
    public class ProGuildEventInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"EventType", DataFormat = DataFormat.TwosComplement)]
        public int EventType { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"MemberName", DataFormat = DataFormat.Default)]
        public string MemberName { get; set; }

        [ProtoMember(3, IsRequired = true, Name = @"EventTime", DataFormat = DataFormat.TwosComplement)]
        public long EventTime { get; set; }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
