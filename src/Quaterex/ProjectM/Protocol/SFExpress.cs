/*
 * Defines the protobuf-net contracts for the SF express exchanges: the info, a slot's task list,
 * starting and ending a slot's task, and refreshing, each as a request and its acknowledgement.
 * Every class keeps an extensionObject that Extensible.GetExtensionObject creates on demand, so
 * fields unknown to a contract survive a read and are written back. Every Ack here carries only
 * Result, so none of them holds the express state itself.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// Asks for the SF express state.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SFExpressInfoReq")]
    public class SFExpressInfoReq : IExtensible
    {
        /// <summary>
        /// Null until protobuf-net meets an unknown field or asks with createIfMissing true. The
        /// ref lets the helper store the instance it creates.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The SF express state; Result 0.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SFExpressInfoAck")]
    public class SFExpressInfoAck : IExtensible
    {
        /// <summary>
        /// IsRequired makes protobuf-net write field 1 even when it is 0, the success value.
        /// TwosComplement writes it as a plain varint, so a negative Result takes ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Asks for the task list of one express slot.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SFExpressTaskListReq")]
    public class SFExpressTaskListReq : IExtensible
    {
        /// <summary>
        /// Required, so index 0 is still sent even though it equals the default.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InfoIndex", DataFormat = DataFormat.TwosComplement)]
        public int InfoIndex { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The slot's task list; Result 0.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SFExpressTaskListAck")]
    public class SFExpressTaskListAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Starts a task in a slot with the given cards.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SFExpressTaskSlotStartReq")]
    public class SFExpressTaskSlotStartReq : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"InfoIndex", DataFormat = DataFormat.TwosComplement)]
        public int InfoIndex { get; set; }

        /// <summary>
        /// Field 2; the slot is field 1, and the cards follow as field 3.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"TaskId", DataFormat = DataFormat.TwosComplement)]
        public int TaskId { get; set; }

        /// <summary>
        /// Created with the message and never replaced. protobuf-net appends read elements to this
        /// list, and an empty list writes nothing.
        /// </summary>
        private readonly List<ulong> _CardInstanceIdList = new List<ulong>();

        /// <summary>
        /// Not packed and not required: each id goes out as its own tag-3 varint, so three cards
        /// give three entries and no cards give none.
        /// </summary>
        [ProtoMember(3, Name = @"CardInstanceIdList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> CardInstanceIdList
        {
            get { return _CardInstanceIdList; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 when the task started.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SFExpressTaskSlotStartAck")]
    public class SFExpressTaskSlotStartAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Ends the task of a slot.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SFExpressTaskSlotEndReq")]
    public class SFExpressTaskSlotEndReq : IExtensible
    {
        /// <summary>
        /// Only the slot is named; no task id is sent for ending.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InfoIndex", DataFormat = DataFormat.TwosComplement)]
        public int InfoIndex { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 when the task ended.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SFExpressTaskSlotEndAck")]
    public class SFExpressTaskSlotEndAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Refreshes the tasks, free or with gold.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SFExpressRefreshReq")]
    public class SFExpressRefreshReq : IExtensible
    {
        /// <summary>
        /// DataFormat.Default writes the bool as a 0 or 1 varint. Because the field is required,
        /// false is still sent.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"IsGoldRefresh", DataFormat = DataFormat.Default)]
        public bool IsGoldRefresh { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 when the tasks were refreshed.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SFExpressRefreshAck")]
    public class SFExpressRefreshAck : IExtensible
    {
        /// <summary>
        /// Same layout as every other Ack in this file, so the bytes alone cannot tell them apart;
        /// the id that ProtoProvider maps is what selects the type.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
