/*
 * Holds the protobuf-net contracts for the coupon exchange, ids 3101 and 3102 in ProtoProvider:
 * the request carries the entered code, the reply its result and any items granted.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// A coupon code to exchange for its items.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CouponExchangeReq")]
    public class CouponExchangeReq : IExtensible
    {
        /// <summary>
        /// Required, so even an empty code is written, as length-delimited UTF-8 in field 1.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Code", DataFormat = DataFormat.Default)]
        public string Code { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 with the items given; SettingsUITask names -2 to -7 for the refusals.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CouponExchangeAck")]
    public class CouponExchangeAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        /// <summary>
        /// Starts empty and has no setter. A refusal that sends no items leaves it empty rather
        /// than null, so callers can iterate it without a check.
        /// </summary>
        private readonly List<ProDropItemInfo> _ItemList = new List<ProDropItemInfo>();

        [ProtoMember(2, Name = @"ItemList", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemList
        {
            get { return _ItemList; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
