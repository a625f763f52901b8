/*
 * Defines the protobuf-net messages for one owned equipment, the stat bonus it got from reforming,
 * and a tally of one equipment's fragments. Each class only holds field-backed values and has no
 * logic of its own. ProEquipInfo carries a ProEquipReformInfo as an optional nested message, while
 * every other field in the file is required and always written. Each class keeps wire fields it
 * has no member for in its extension object, so a message that is decoded and sent on again keeps
 * what the sender added.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// One owned equipment: instance and config id, enhance level and money, reform count and bonus.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProEquipInfo")]
    public class ProEquipInfo : IExtensible
    {
        /// <summary>
        /// Unsigned 64-bit, unlike the int config id EquipId; TwosComplement writes it as a plain
        /// varint, so a large id can take up to ten bytes.
        /// </summary>
        private ulong _InstanceId;
        private int _EquipId;
        private uint _EnhanceLevel;
        private uint _EnhanceGameMoney;
        private uint _ReformCount;
        private ProEquipReformInfo _ReformInfo;
        /// <summary>
        /// Holds wire fields this class has no member for; it stays null until the serializer or a
        /// caller asks for it with createIfMissing set to true.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// The serializer creates instances through this parameterless constructor before it fills
        /// their fields.
        /// </summary>
        public ProEquipInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        /// <summary>
        /// The ProtoMember numbers, not the field or property names, identify each value on the
        /// wire, so renaming a property changes nothing sent, but changing a number breaks reading
        /// messages from the other side.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId
        {
            get { return _InstanceId; }
            set { _InstanceId = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"EquipId", DataFormat = DataFormat.TwosComplement)]
        public int EquipId
        {
            get { return _EquipId; }
            set { _EquipId = value; }
        }

        /// <summary>
        /// IsRequired makes the serializer write this field even when it is 0, so an enhance level
        /// of 0 is sent explicitly rather than left out.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"EnhanceLevel", DataFormat = DataFormat.TwosComplement)]
        public uint EnhanceLevel
        {
            get { return _EnhanceLevel; }
            set { _EnhanceLevel = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"EnhanceGameMoney", DataFormat = DataFormat.TwosComplement)]
        public uint EnhanceGameMoney
        {
            get { return _EnhanceGameMoney; }
            set { _EnhanceGameMoney = value; }
        }

        [ProtoMember(5, IsRequired = true, Name = @"ReformCount", DataFormat = DataFormat.TwosComplement)]
        public uint ReformCount
        {
            get { return _ReformCount; }
            set { _ReformCount = value; }
        }

        /// <summary>
        /// Null when the equipment was never reformed.
        /// </summary>
        [DefaultValue(null), ProtoMember(6, IsRequired = false, Name = @"ReformInfo", DataFormat = DataFormat.Default)]
        public ProEquipReformInfo ReformInfo
        {
            // With IsRequired false and a null default, a null value writes nothing for tag 6, and
            // a message without tag 6 decodes to null here, so readers must check it before
            // reading any bonus.
            get { return _ReformInfo; }
            set { _ReformInfo = value; }
        }
        #endregion
    }

    /// <summary>
    /// Stat bonus an equipment got from reforming.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProEquipReformInfo")]
    public class ProEquipReformInfo : IExtensible
    {
        /// <summary>
        /// Signed ints sent as TwosComplement varints: a negative bonus takes ten bytes on the
        /// wire, while a positive one stays short.
        /// </summary>
        private int _HP;
        private int _Attack;
        private int _DamageRecvAdd;
        private int _DamageAdd;
        private IExtension extensionObject;

        public ProEquipReformInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        [ProtoMember(1, IsRequired = true, Name = @"HP", DataFormat = DataFormat.TwosComplement)]
        public int HP
        {
            get { return _HP; }
            set { _HP = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"Attack", DataFormat = DataFormat.TwosComplement)]
        public int Attack
        {
            get { return _Attack; }
            set { _Attack = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"DamageRecvAdd", DataFormat = DataFormat.TwosComplement)]
        public int DamageRecvAdd
        {
            get { return _DamageRecvAdd; }
            set { _DamageRecvAdd = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"DamageAdd", DataFormat = DataFormat.TwosComplement)]
        public int DamageAdd
        {
            get { return _DamageAdd; }
            set { _DamageAdd = value; }
        }
        #endregion
    }

    /// <summary>
    /// Fragments of one equipment collected so far.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProEquipFragmentInfo")]
    public class ProEquipFragmentInfo : IExtensible
    {
        private int _EquipId;
        /// <summary>
        /// Unsigned, so a count can never be negative; as a TwosComplement varint it is written
        /// like any other small number.
        /// </summary>
        private uint _CollectCount;
        private IExtension extensionObject;

        public ProEquipFragmentInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        [ProtoMember(1, IsRequired = true, Name = @"EquipId", DataFormat = DataFormat.TwosComplement)]
        public int EquipId
        {
            get { return _EquipId; }
            set { _EquipId = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"CollectCount", DataFormat = DataFormat.TwosComplement)]
        public uint CollectCount
        {
            get { return _CollectCount; }
            set { _CollectCount = value; }
        }
        #endregion
    }
}
