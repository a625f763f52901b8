using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    // The Mall area: the mall's item and gift lists and buying from them. Every ack's Result is 0 on
    // success; the server's failure codes are in stubs/GameServer/MallHandlers.cs.

    /// <summary>
    /// One mall entry: ItemCount of the item for GoldPrice gold a purchase, with the player's
    /// purchases today and in all and their caps (0: no cap).
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProMallItemInfo")]
    public class ProMallItemInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"MallItemId", DataFormat = DataFormat.TwosComplement)]
        public int MallItemId { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"ItemType", DataFormat = DataFormat.TwosComplement)]
        public int ItemType { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"ItemId", DataFormat = DataFormat.TwosComplement)]
        public int ItemId { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"ItemCount", DataFormat = DataFormat.TwosComplement)]
        public int ItemCount { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"GoldPrice", DataFormat = DataFormat.TwosComplement)]
        public int GoldPrice { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"TodayBuyCount", DataFormat = DataFormat.TwosComplement)]
        public int TodayBuyCount { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"TodayBuyCountMax", DataFormat = DataFormat.TwosComplement)]
        public int TodayBuyCountMax { get; set; }
        [ProtoMember(8, IsRequired = true, Name = @"TotalBuyCount", DataFormat = DataFormat.TwosComplement)]
        public int TotalBuyCount { get; set; }
        [ProtoMember(9, IsRequired = true, Name = @"TotalBuyCountMax", DataFormat = DataFormat.TwosComplement)]
        public int TotalBuyCountMax { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Asks for the mall's list of one MallItemType.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MallItemListReq")]
    public class MallItemListReq : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public int Type { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"MallItemListAck")]
    public class MallItemListAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public int Type { get; set; }
        [ProtoMember(3, Name = @"ItemList", DataFormat = DataFormat.Default)]
        public List<ProMallItemInfo> ItemList { get; } = new List<ProMallItemInfo>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Buys PurchaseCount times the mall entry MallItemID.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MallItemPurchaseReq")]
    public class MallItemPurchaseReq : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"MallItemID", DataFormat = DataFormat.TwosComplement)]
        public int MallItemID { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"PurchaseCount", DataFormat = DataFormat.TwosComplement)]
        public int PurchaseCount { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// On success MallItem is the entry with its new purchase counts.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MallItemPurchaseAck")]
    public class MallItemPurchaseAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        [ProtoMember(2, Name = @"MallItem", DataFormat = DataFormat.Default)]
        public ProMallItemInfo MallItem { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
