using System;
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
    /// One slot of a team on show (arena, robbery, guild member). No file reads its fields yet;
    /// whatever the server sends is kept through IExtensible.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProBattleSlotInfo")]
    public class ProBattleSlotInfo : IExtensible
    {
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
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
    /// One player input of a PVE battle record. No file reads its fields yet.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProPlayerInputCmd")]
    public class ProPlayerInputCmd : IExtensible
    {
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One guild log entry. No file reads its fields yet.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProGuildEventInfo")]
    public class ProGuildEventInfo : IExtensible
    {
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
