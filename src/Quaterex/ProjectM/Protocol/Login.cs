using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// First message on a new connection: the token from the login agent (or a fake one for test
    /// accounts) and the client version, which the server compares with its own.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LoginByAuthTokenReq")]
    public class LoginByAuthTokenReq : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"AuthToken", DataFormat = DataFormat.Default)]
        public string AuthToken { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"ClientVersion", DataFormat = DataFormat.Default)]
        public string ClientVersion { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 is success; LoginTask names -1, -2, -3, -4 (client version), -8 (test account) and
    /// -9 (banned account).
    /// </summary>
    [Serializable, ProtoContract(Name = @"LoginByAuthTokenAck")]
    public class LoginByAuthTokenAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Asks for the player's data after a successful login. The server answers with the player
    /// pushes, then ConfigDataMD5Ntf, then PlayerInitEndNtf.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerInfoReq")]
    public class PlayerInfoReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The player's own values; sent at login and again whenever one of them changes.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerInfoNtf")]
    public class PlayerInfoNtf : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level { get; set; }

        [ProtoMember(3, IsRequired = true, Name = @"Exp", DataFormat = DataFormat.TwosComplement)]
        public int Exp { get; set; }

        [ProtoMember(4, IsRequired = true, Name = @"GameMoney", DataFormat = DataFormat.TwosComplement)]
        public int GameMoney { get; set; }

        [ProtoMember(5, IsRequired = true, Name = @"GoldMoney", DataFormat = DataFormat.TwosComplement)]
        public int GoldMoney { get; set; }

        [ProtoMember(6, IsRequired = true, Name = @"Strength", DataFormat = DataFormat.TwosComplement)]
        public int Strength { get; set; }

        [ProtoMember(7, IsRequired = true, Name = @"StrengthMax", DataFormat = DataFormat.TwosComplement)]
        public int StrengthMax { get; set; }

        [ProtoMember(8, IsRequired = true, Name = @"Energy", DataFormat = DataFormat.TwosComplement)]
        public int Energy { get; set; }

        [ProtoMember(9, IsRequired = true, Name = @"EnergyMax", DataFormat = DataFormat.TwosComplement)]
        public int EnergyMax { get; set; }

        [ProtoMember(10, IsRequired = true, Name = @"VIPLevel", DataFormat = DataFormat.TwosComplement)]
        public int VIPLevel { get; set; }

        [ProtoMember(11, IsRequired = true, Name = @"UserGuideStep", DataFormat = DataFormat.TwosComplement)]
        public int UserGuideStep { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One owned card. BattleTeamSlotIndex is the slot in the battle team, -1 when the card is not
    /// in the team.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProCardInfo")]
    public class ProCardInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"CardId", DataFormat = DataFormat.TwosComplement)]
        public int CardId { get; set; }

        [ProtoMember(3, IsRequired = true, Name = @"EvolutionLevel", DataFormat = DataFormat.TwosComplement)]
        public uint EvolutionLevel { get; set; }

        [ProtoMember(4, IsRequired = true, Name = @"OverFlyLevel", DataFormat = DataFormat.TwosComplement)]
        public int OverFlyLevel { get; set; }

        [ProtoMember(5, IsRequired = true, Name = @"BattleTeamSlotIndex", DataFormat = DataFormat.TwosComplement)]
        public int BattleTeamSlotIndex { get; set; }

        [ProtoMember(6, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level { get; set; }

        [ProtoMember(7, IsRequired = true, Name = @"Exp", DataFormat = DataFormat.TwosComplement)]
        public int Exp { get; set; }

        /// <summary>
        /// A locked card cannot be sold or decomposed.
        /// </summary>
        [ProtoMember(8, IsRequired = true, Name = @"IsLocked", DataFormat = DataFormat.Default)]
        public bool IsLocked { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One stack of owned items.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProItemInfo")]
    public class ProItemInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"ItemId", DataFormat = DataFormat.TwosComplement)]
        public int ItemId { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"Count", DataFormat = DataFormat.TwosComplement)]
        public uint Count { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The whole card list; replaces what the client held.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerCardListNtf")]
    public class PlayerCardListNtf : IExtensible
    {
        private readonly List<ProCardInfo> _CardList = new List<ProCardInfo>();

        [ProtoMember(1, Name = @"CardList", DataFormat = DataFormat.Default)]
        public List<ProCardInfo> CardList
        {
            get { return _CardList; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The whole item list; replaces what the client held.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerItemListNtf")]
    public class PlayerItemListNtf : IExtensible
    {
        private readonly List<ProItemInfo> _ItemList = new List<ProItemInfo>();

        [ProtoMember(1, Name = @"ItemList", DataFormat = DataFormat.Default)]
        public List<ProItemInfo> ItemList
        {
            get { return _ItemList; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The MD5 of one design table as the server has it.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProConfigDataMD5")]
    public class ProConfigDataMD5 : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"FileName", DataFormat = DataFormat.Default)]
        public string FileName { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"MD5", DataFormat = DataFormat.Default)]
        public string MD5 { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The server's design tables; the client checks its own copies against them.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ConfigDataMD5Ntf")]
    public class ConfigDataMD5Ntf : IExtensible
    {
        private readonly List<ProConfigDataMD5> _FileList = new List<ProConfigDataMD5>();

        [ProtoMember(1, Name = @"FileList", DataFormat = DataFormat.Default)]
        public List<ProConfigDataMD5> FileList
        {
            get { return _FileList; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Ends the login pushes: the player's data is complete.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerInitEndNtf")]
    public class PlayerInitEndNtf : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
