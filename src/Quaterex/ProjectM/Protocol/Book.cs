/*
 * Defines the protobuf-net messages for the card book exchange: an empty request and an answer
 * that carries three lists of config ids in fields 1 to 3. Both messages keep any fields they
 * don't know in an extension object, so those fields are written back out when the message is
 * serialized again.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// Asks for the card book's entries the player has unlocked.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GalleryInfoReq")]
    public class GalleryInfoReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The config ids of the cards, kongfu and equipment the player owns: the book's unlocked entries.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GalleryInfoAck")]
    public class GalleryInfoAck : IExtensible
    {
        /// <summary>
        /// These lists are created with the message and have no setter, so the getters never return
        /// null. protobuf-net adds decoded ids to them in place, and an absent field leaves its
        /// list empty.
        /// </summary>
        private readonly List<int> _Cards = new List<int>();
        private readonly List<int> _Kongfu = new List<int>();
        private readonly List<int> _Equips = new List<int>();

        /// <summary>
        /// TwosComplement writes each id as a plain varint, so a negative id would take ten bytes.
        /// </summary>
        [ProtoMember(1, Name = @"Cards", DataFormat = DataFormat.TwosComplement)]
        public List<int> Cards
        {
            get { return _Cards; }
        }

        [ProtoMember(2, Name = @"Kongfu", DataFormat = DataFormat.TwosComplement)]
        public List<int> Kongfu
        {
            get { return _Kongfu; }
        }

        [ProtoMember(3, Name = @"Equips", DataFormat = DataFormat.TwosComplement)]
        public List<int> Equips
        {
            get { return _Equips; }
        }

        private IExtension extensionObject;
        /// <summary>
        /// Extensible.GetExtensionObject creates the store only when createIfMissing is true;
        /// otherwise it can return null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
