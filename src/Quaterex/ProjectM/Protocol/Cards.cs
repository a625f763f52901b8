/*
 * Defines the protobuf-net messages of the Cards area. There are small records for an owned kongfu
 * and a battle team slot, requests that name instances by ulong id, and acks whose only field is a
 * Result code. ShopListAck and the PlayerCardsStateNtf state push, which embeds the records, also
 * live here. Only the ProtoMember field numbers and data formats reach the bytes; the Name strings
 * serve the schema, so renumbering a field or changing its format breaks exchange with a server
 * built from the same schema. Each class keeps an extension object, so fields unknown here survive
 * a read followed by a write.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    // The Cards area: cards, kongfu, equipment and the battle team. Every ack's Result is 0 on success;
    // the server's failure codes are in stubs/GameServer/CardsHandlers.cs (-100: the client named an
    // instance the player does not own, and goes back to login).

    /// <summary>
    /// One owned kongfu.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProKongfuInfo")]
    public class ProKongfuInfo : IExtensible
    {
        /// <summary>
        /// Field 1 of the record: a ulong written as a plain varint. It is the id that requests
        /// such as KongfuSetReq and KongfuEnhanceReq send back to name this one owned kongfu. With
        /// IsRequired it is written even when it is 0.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId { get; set; }
        /// <summary>
        /// An int, unlike the ulong InstanceId. TwosComplement means a plain varint, so 100 costs
        /// one byte after the tag, 300 costs two, and a negative value would cost ten.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"KongfuId", DataFormat = DataFormat.TwosComplement)]
        public int KongfuId { get; set; }
        /// <summary>
        /// uint values encode exactly like non-negative ints. The tag byte before this value is (3
        /// &lt;&lt; 3) | 0 = 0x18, because a varint is wire type 0.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"EnhanceLevel", DataFormat = DataFormat.TwosComplement)]
        public uint EnhanceLevel { get; set; }
        /// <summary>
        /// Field 4 sits under tag 0x20. Because it is required, a kongfu with 0 experience still
        /// sends the field instead of leaving the reader to its default.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"EnhanceExp", DataFormat = DataFormat.TwosComplement)]
        public uint EnhanceExp { get; set; }
        /// <summary>
        /// The level raised by KongfuReformReq. Field numbers 1 to 15 all fit a one-byte tag, so
        /// this record's five required fields each cost one tag byte plus their varint.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"ReformLevel", DataFormat = DataFormat.TwosComplement)]
        public uint ReformLevel { get; set; }
        /// <summary>
        /// Holds fields read from the wire whose numbers this class does not declare. It stays null
        /// until protobuf-net first needs to store one.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// protobuf-net reaches this through the interface. Extensible.GetExtensionObject creates
        /// the store only when createIfMissing is true, so a message without unknown fields keeps
        /// the null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One battle team slot: the instance ids worn by its card (EquipList by EquipSubType - 1, KongfuList
    /// by KongfuSubType - 1, 0 for none), its accompany card and what that wears, and its grid.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProBattleTeamSlotInfo")]
    public class ProBattleTeamSlotInfo : IExtensible
    {
        /// <summary>
        /// The slot number that EquipSetReq, KongfuSetReq and their unset requests send as
        /// SlotIndex, and that the accompany requests send as MasterCardIndex.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"SlotIndex", DataFormat = DataFormat.TwosComplement)]
        public int SlotIndex { get; set; }
        /// <summary>
        /// The grid the slot's card stands on. BattleTeamChangeFormationReq sets it through
        /// GridList, entry by entry, together with the card it moves.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"GridIndex", DataFormat = DataFormat.TwosComplement)]
        public int GridIndex { get; set; }
        /// <summary>
        /// Position i holds the equipment of EquipSubType i + 1: a type-3 equipment is at
        /// EquipList[2], and a 0 there marks the place empty. The list is not packed, so each id
        /// goes out as its own field-3 entry and list order is kept.
        /// </summary>
        [ProtoMember(3, Name = @"EquipList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> EquipList { get; } = new List<ulong>();
        /// <summary>
        /// Laid out like EquipList but by KongfuSubType. KongfuSetReq with KongfuIndex 0 fills
        /// position 0, the place of KongfuSubType 1.
        /// </summary>
        [ProtoMember(4, Name = @"KongfuList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> KongfuList { get; } = new List<ulong>();
        /// <summary>
        /// 0 when the slot has no accompany card. Because the field is required, that 0 is still
        /// written rather than left out.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"AccompanyCardInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong AccompanyCardInstanceId { get; set; }
        /// <summary>
        /// Indexed like EquipList, but for the accompany card. AccompanyEquipSetReq and
        /// AccompanyEquipUnSetReq change single places here, and AccompanyAutoEquipReq fills the
        /// empty ones.
        /// </summary>
        [ProtoMember(6, Name = @"AccompanyEquipList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> AccompanyEquipList { get; } = new List<ulong>();
        /// <summary>
        /// The accompany card's kongfu places by KongfuSubType - 1. AccompanyKongfuSetReq and
        /// AccompanyKongfuUnSetReq change them.
        /// </summary>
        [ProtoMember(7, Name = @"AccompanyKongfuList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> AccompanyKongfuList { get; } = new List<ulong>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Enhances a card by one level, or by as many as the money allows when IsContinuous.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardEnhanceReq")]
    public class CardEnhanceReq : IExtensible
    {
        /// <summary>
        /// The card's ulong instance id. Its varint length grows with the id, from one byte for ids
        /// under 128 to ten bytes for the largest values.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId { get; set; }
        /// <summary>
        /// Under DataFormat.Default a bool is a one-byte varint, 0 or 1. It is required, so false
        /// is written too, and the same message shape serves both the single-level and the
        /// continuous form.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"IsContinuous", DataFormat = DataFormat.Default)]
        public bool IsContinuous { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Answer to CardEnhanceReq. A Result of 0 takes one byte. A negative code such as -100 is
    /// sign-extended to 64 bits under TwosComplement and takes ten bytes.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardEnhanceAck")]
    public class CardEnhanceAck : IExtensible
    {
        /// <summary>
        /// Required even on success: without IsRequired a 0 would be left out, and the ack would go
        /// on the wire with no fields at all.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Evolves a card one step, spending copies of it and money.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardEvolutionReq")]
    public class CardEvolutionReq : IExtensible
    {
        /// <summary>
        /// Only the card is named. The copies and money to spend are not in the message, so the
        /// server picks them.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Answer to CardEvolutionReq. It carries the Result code only, and nothing about how the card
    /// changed.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardEvolutionAck")]
    public class CardEvolutionAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Locks a card against selling and decomposing, or unlocks it.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardSetLockReq")]
    public class CardSetLockReq : IExtensible
    {
        /// <summary>
        /// The card to lock or unlock. Locking guards it against selling (CardSellReq) and
        /// decomposing (CardSacrificeReq).
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId { get; set; }
        /// <summary>
        /// true locks and false unlocks. The field is required, so an unlock request still carries
        /// it as a zero byte rather than sending an empty body.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"IsLock", DataFormat = DataFormat.Default)]
        public bool IsLock { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Answer to CardSetLockReq, carrying the Result code only.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardSetLockAck")]
    public class CardSetLockAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Takes a card of the highest level one overfly level up, back to level 1.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardOverFlyReq")]
    public class CardOverFlyReq : IExtensible
    {
        /// <summary>
        /// The only field, so the target overfly level is not sent; the request names just the card
        /// to take back to level 1.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardOverFlyAck")]
    public class CardOverFlyAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A new player's first card: Index 0-2 picks CardSelectOneInThreeCardId1-3.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerSelectOneInThreeReq")]
    public class PlayerSelectOneInThreeReq : IExtensible
    {
        /// <summary>
        /// 0-based: Index 0 takes CardSelectOneInThreeCardId1 and Index 2 takes
        /// CardSelectOneInThreeCardId3. Afterwards, PlayerCardsStateNtf.CardSelectOneInThreeFlag
        /// reports the pick as made.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
        public int Index { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Answer to the first-card pick, with the Result code only.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerSelectOneInThreeAck")]
    public class PlayerSelectOneInThreeAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Decomposes cards into card soul.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardSacrificeReq")]
    public class CardSacrificeReq : IExtensible
    {
        /// <summary>
        /// The cards given up in one request, each id its own field-1 entry. An empty list writes
        /// nothing, which leaves a body with no fields.
        /// </summary>
        [ProtoMember(1, Name = @"InstanceIdList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> InstanceIdList { get; } = new List<ulong>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardSacrificeAck")]
    public class CardSacrificeAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Takes a card back to level 1 and returns the money its levels cost.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardRebornReq")]
    public class CardRebornReq : IExtensible
    {
        /// <summary>
        /// The card to reset. The refund is not reported in CardRebornAck, which carries only
        /// Result.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardRebornAck")]
    public class CardRebornAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Sells cards for game money.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardSellReq")]
    public class CardSellReq : IExtensible
    {
        /// <summary>
        /// The cards to sell in one request. Cards locked through CardSetLockReq are guarded
        /// against selling.
        /// </summary>
        [ProtoMember(1, Name = @"InstanceIdList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> InstanceIdList { get; } = new List<ulong>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardSellAck")]
    public class CardSellAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Makes a card of its fragments.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardFragmentCombineReq")]
    public class CardFragmentCombineReq : IExtensible
    {
        /// <summary>
        /// An int card id rather than a ulong instance id. The request names the kind of card whose
        /// fragments are combined, not an owned instance.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"CardId", DataFormat = DataFormat.TwosComplement)]
        public int CardId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CardFragmentCombineAck")]
    public class CardFragmentCombineAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Asks for the card soul shop.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CardSoulShopListReq")]
    public class CardSoulShopListReq : IExtensible
    {
        /// <summary>
        /// No fields, so protobuf-net writes zero bytes for the body of this request.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The shop; FreeRefreshNum is the free refreshes left, ShopItemIdList the goods on sale (MysteryShop
    /// rows) and CardSoul what the player has to pay with.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ShopListAck")]
    public class ShopListAck : IExtensible
    {
        /// <summary>
        /// 0 on success, like the other acks. The two int fields below are written even at 0
        /// because they are required; the list is left out when it is empty.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        /// <summary>
        /// The free refreshes left. Because the field is required, 0 is sent explicitly and means
        /// none remain.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"FreeRefreshNum", DataFormat = DataFormat.TwosComplement)]
        public int FreeRefreshNum { get; set; }
        /// <summary>
        /// The card soul the player holds, the currency of this shop, sent together with the goods.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"CardSoul", DataFormat = DataFormat.TwosComplement)]
        public int CardSoul { get; set; }
        /// <summary>
        /// int ids of MysteryShop rows, one field-4 entry each, in order. An empty shop writes no
        /// field 4, and the list stays empty on read.
        /// </summary>
        [ProtoMember(4, Name = @"ShopItemIdList", DataFormat = DataFormat.TwosComplement)]
        public List<int> ShopItemIdList { get; } = new List<int>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Decomposes equipment into game money.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipDecomposeReq")]
    public class EquipDecomposeReq : IExtensible
    {
        /// <summary>
        /// The equipment to turn into game money, one id per entry. An empty list sends an empty
        /// body.
        /// </summary>
        [ProtoMember(1, Name = @"InstanceIdList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> InstanceIdList { get; } = new List<ulong>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"EquipDecomposeAck")]
    public class EquipDecomposeAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Puts an equipment on the card of a battle team slot; EquipIndex is its EquipSubType - 1.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipSetReq")]
    public class EquipSetReq : IExtensible
    {
        /// <summary>
        /// The battle team slot whose card receives the equipment.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"SlotIndex", DataFormat = DataFormat.TwosComplement)]
        public int SlotIndex { get; set; }
        /// <summary>
        /// EquipSubType - 1, so an equipment of subtype 1 goes to 0. It picks the position in the
        /// slot's EquipList that is filled.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"EquipIndex", DataFormat = DataFormat.TwosComplement)]
        public int EquipIndex { get; set; }
        /// <summary>
        /// The equipment instance to put on. Whatever sat at that place before is not named; the
        /// request says only what goes on.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"EquipSetAck")]
    public class EquipSetAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Takes the equipment at EquipIndex off the card of a battle team slot.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EquipUnSetReq")]
    public class EquipUnSetReq : IExtensible
    {
        /// <summary>
        /// No instance id is sent. The slot's EquipList at EquipIndex names what comes off.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"SlotIndex", DataFormat = DataFormat.TwosComplement)]
        public int SlotIndex { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"EquipIndex", DataFormat = DataFormat.TwosComplement)]
        public int EquipIndex { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"EquipUnSetAck")]
    public class EquipUnSetAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Puts a kongfu on the card of a battle team slot; KongfuIndex is its KongfuSubType - 1.
    /// </summary>
    [Serializable, ProtoContract(Name = @"KongfuSetReq")]
    public class KongfuSetReq : IExtensible
    {
        /// <summary>
        /// The battle team slot whose card receives the kongfu.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"SlotIndex", DataFormat = DataFormat.TwosComplement)]
        public int SlotIndex { get; set; }
        /// <summary>
        /// KongfuSubType - 1, the position in the slot's KongfuList. A kongfu of subtype 2 goes to
        /// 1.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"KongfuIndex", DataFormat = DataFormat.TwosComplement)]
        public int KongfuIndex { get; set; }
        /// <summary>
        /// The kongfu instance, an id as listed in PlayerCardsStateNtf.KongfuList.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuSetAck")]
    public class KongfuSetAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Takes the kongfu at KongfuIndex off the card of a battle team slot.
    /// </summary>
    [Serializable, ProtoContract(Name = @"KongfuUnSetReq")]
    public class KongfuUnSetReq : IExtensible
    {
        /// <summary>
        /// As with EquipUnSetReq, no instance is sent. The slot's KongfuList at KongfuIndex names
        /// the kongfu to take off.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"SlotIndex", DataFormat = DataFormat.TwosComplement)]
        public int SlotIndex { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"KongfuIndex", DataFormat = DataFormat.TwosComplement)]
        public int KongfuIndex { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuUnSetAck")]
    public class KongfuUnSetAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Feeds the kongfus of CostInstanceIdList to a kongfu for experience.
    /// </summary>
    [Serializable, ProtoContract(Name = @"KongfuEnhanceReq")]
    public class KongfuEnhanceReq : IExtensible
    {
        /// <summary>
        /// The kongfu that gains the experience.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId { get; set; }
        /// <summary>
        /// The kongfus consumed as experience, each its own field-2 entry. An empty list writes no
        /// field 2, which leaves only InstanceId on the wire.
        /// </summary>
        [ProtoMember(2, Name = @"CostInstanceIdList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> CostInstanceIdList { get; } = new List<ulong>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result -4: the kongfu reached its highest level; the rest of the experience is lost.
    /// </summary>
    [Serializable, ProtoContract(Name = @"KongfuEnhanceAck")]
    public class KongfuEnhanceAck : IExtensible
    {
        /// <summary>
        /// Nonzero, yet not a plain refusal: -4 reports a feed applied up to the highest level, so
        /// handling has to tell it apart from other codes. Like every negative Result, it takes ten
        /// bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Raises the reform level of a kongfu for money.
    /// </summary>
    [Serializable, ProtoContract(Name = @"KongfuReformReq")]
    public class KongfuReformReq : IExtensible
    {
        /// <summary>
        /// Only the kongfu is named. The money paid is not part of the request.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuReformAck")]
    public class KongfuReformAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Decomposes kongfus into the KongfuDecomposeKongfuId item.
    /// </summary>
    [Serializable, ProtoContract(Name = @"KongfuDecomposeReq")]
    public class KongfuDecomposeReq : IExtensible
    {
        /// <summary>
        /// Several kongfus at once, each decomposed into the KongfuDecomposeKongfuId item. Each id
        /// is its own field-1 entry.
        /// </summary>
        [ProtoMember(1, Name = @"InstanceIdList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> InstanceIdList { get; } = new List<ulong>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuDecomposeAck")]
    public class KongfuDecomposeAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Buys kongfu-rob protection with the KongfuRobAvoidFightItemCost item, else with gold.
    /// </summary>
    [Serializable, ProtoContract(Name = @"KongfuRobAvoidingFightReq")]
    public class KongfuRobAvoidingFightReq : IExtensible
    {
        /// <summary>
        /// No fields, so the client cannot choose the payment: the server uses the item first and
        /// gold otherwise. The new protection end shows in PlayerCardsStateNtf.AvoidBattleEndTime.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"KongfuRobAvoidingFightAck")]
    public class KongfuRobAvoidingFightAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Fills the empty equipment places of a battle team slot's card with the best free equipment.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AutoEquipReq")]
    public class AutoEquipReq : IExtensible
    {
        /// <summary>
        /// A uint here, while EquipSetReq.SlotIndex is an int. For slots 0 to 127 both encode as
        /// the same one-byte varint; the bytes differ only for negative ints.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"SlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint SlotIndex { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Answer to AutoEquipReq. Which equipment went where is not carried; only Result comes back.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AutoEquipAck")]
    public class AutoEquipAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Fills the empty equipment places of a slot's accompany card.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccompanyAutoEquipReq")]
    public class AccompanyAutoEquipReq : IExtensible
    {
        /// <summary>
        /// The slot whose accompany card is equipped, a uint like AutoEquipReq.SlotIndex.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"SlotIndex", DataFormat = DataFormat.TwosComplement)]
        public uint SlotIndex { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"AccompanyAutoEquipAck")]
    public class AccompanyAutoEquipAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Puts an equipment on the accompany card of slot MasterCardIndex.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccompanyEquipSetReq")]
    public class AccompanyEquipSetReq : IExtensible
    {
        /// <summary>
        /// The slot index, named after the slot's main card that the accompany card goes with. It
        /// is the same number as ProBattleTeamSlotInfo.SlotIndex.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"MasterCardIndex", DataFormat = DataFormat.TwosComplement)]
        public int MasterCardIndex { get; set; }
        /// <summary>
        /// Counted as in EquipSetReq (EquipSubType - 1), but it indexes the slot's
        /// AccompanyEquipList.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"EquipIndex", DataFormat = DataFormat.TwosComplement)]
        public int EquipIndex { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"AccompanyEquipSetAck")]
    public class AccompanyEquipSetAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Takes off the equipment at EquipIndex of the accompany card of slot MasterCardIndex. No
    /// instance id is sent.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccompanyEquipUnSetReq")]
    public class AccompanyEquipUnSetReq : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"MasterCardIndex", DataFormat = DataFormat.TwosComplement)]
        public int MasterCardIndex { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"EquipIndex", DataFormat = DataFormat.TwosComplement)]
        public int EquipIndex { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"AccompanyEquipUnSetAck")]
    public class AccompanyEquipUnSetAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Puts a kongfu on the accompany card of slot MasterCardIndex.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccompanyKongfuSetReq")]
    public class AccompanyKongfuSetReq : IExtensible
    {
        /// <summary>
        /// The same slot number as in AccompanyEquipSetReq.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"MasterCardIndex", DataFormat = DataFormat.TwosComplement)]
        public int MasterCardIndex { get; set; }
        /// <summary>
        /// KongfuSubType - 1, the position in the slot's AccompanyKongfuList.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"KongfuIndex", DataFormat = DataFormat.TwosComplement)]
        public int KongfuIndex { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong InstanceId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"AccompanyKongfuSetAck")]
    public class AccompanyKongfuSetAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Takes off the accompany card's kongfu at KongfuIndex. The slot's AccompanyKongfuList names
    /// which one.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccompanyKongfuUnSetReq")]
    public class AccompanyKongfuUnSetReq : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"MasterCardIndex", DataFormat = DataFormat.TwosComplement)]
        public int MasterCardIndex { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"KongfuIndex", DataFormat = DataFormat.TwosComplement)]
        public int KongfuIndex { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"AccompanyKongfuUnSetAck")]
    public class AccompanyKongfuUnSetAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Puts card DstInstanceId in slot Index in place of SrcInstanceId (0: none).
    /// </summary>
    [Serializable, ProtoContract(Name = @"BattleTeamChangeCardReq")]
    public class BattleTeamChangeCardReq : IExtensible
    {
        /// <summary>
        /// The slot number as a uint, unlike the int SlotIndex of ProBattleTeamSlotInfo. The varint
        /// bytes are the same for any non-negative slot number.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
        public uint Index { get; set; }
        /// <summary>
        /// The card expected in the slot now. The field is required, so the 0 of an empty slot is
        /// written explicitly.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"SrcInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong SrcInstanceId { get; set; }
        /// <summary>
        /// The card going in. For example, Index 2, Src 0 and Dst 5001 put card 5001 into the empty
        /// slot 2.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"DstInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong DstInstanceId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"BattleTeamChangeCardAck")]
    public class BattleTeamChangeCardAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The same for the accompany card of slot Index.
    /// </summary>
    [Serializable, ProtoContract(Name = @"BattleTeamChangeAccompanyCardReq")]
    public class BattleTeamChangeAccompanyCardReq : IExtensible
    {
        /// <summary>
        /// The slot whose accompany card changes. Src and Dst work as in BattleTeamChangeCardReq,
        /// against the slot's AccompanyCardInstanceId.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
        public uint Index { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"SrcInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong SrcInstanceId { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"DstInstanceId", DataFormat = DataFormat.TwosComplement)]
        public ulong DstInstanceId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"BattleTeamChangeAccompanyCardAck")]
    public class BattleTeamChangeAccompanyCardAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Moves each team card CardInstanceIdList[i] to slot CardIndexList[i], on grid GridList[i].
    /// </summary>
    [Serializable, ProtoContract(Name = @"BattleTeamChangeFormationReq")]
    public class BattleTeamChangeFormationReq : IExtensible
    {
        /// <summary>
        /// Three parallel lists, read by position. With CardInstanceIdList [7001, 7002],
        /// CardIndexList [3, 0] and GridList [4, 1], card 7001 moves to slot 3 on grid 4 and card
        /// 7002 moves to slot 0 on grid 1. Each list is its own repeated field, and protobuf keeps
        /// order within a field, so positions line up on read.
        /// </summary>
        [ProtoMember(1, Name = @"CardInstanceIdList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> CardInstanceIdList { get; } = new List<ulong>();
        /// <summary>
        /// Slot numbers as uint, matched to CardInstanceIdList by position.
        /// </summary>
        [ProtoMember(2, Name = @"CardIndexList", DataFormat = DataFormat.TwosComplement)]
        public List<uint> CardIndexList { get; } = new List<uint>();
        /// <summary>
        /// Grids as signed ints, also matched by position.
        /// </summary>
        [ProtoMember(3, Name = @"GridList", DataFormat = DataFormat.TwosComplement)]
        public List<int> GridList { get; } = new List<int>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"BattleTeamChangeFormationAck")]
    public class BattleTeamChangeFormationAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The Cards area of the player: kongfus, equipment, battle team slots, the first-card pick done, the
    /// end of kongfu-rob protection (DateTime ticks). Sent at login and after each change.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerCardsStateNtf")]
    public class PlayerCardsStateNtf : IExtensible
    {
        /// <summary>
        /// Each owned kongfu is a nested ProKongfuInfo message. Under Default format it is written
        /// as a length-prefixed field-1 entry with tag (1 &lt;&lt; 3) | 2 = 0x0A.
        /// </summary>
        [ProtoMember(1, Name = @"KongfuList", DataFormat = DataFormat.Default)]
        public List<ProKongfuInfo> KongfuList { get; } = new List<ProKongfuInfo>();
        /// <summary>
        /// The owned equipment, as nested messages under field 2, one entry per item.
        /// </summary>
        [ProtoMember(2, Name = @"EquipList", DataFormat = DataFormat.Default)]
        public List<ProEquipInfo> EquipList { get; } = new List<ProEquipInfo>();
        /// <summary>
        /// One record per battle team slot. Each record carries its own SlotIndex and GridIndex.
        /// </summary>
        [ProtoMember(3, Name = @"BattleTeamSlotList", DataFormat = DataFormat.Default)]
        public List<ProBattleTeamSlotInfo> BattleTeamSlotList { get; } = new List<ProBattleTeamSlotInfo>();
        /// <summary>
        /// True once the first-card pick of PlayerSelectOneInThreeReq is done. The field is
        /// required, so false is written for a player who has not picked.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"CardSelectOneInThreeFlag", DataFormat = DataFormat.Default)]
        public bool CardSelectOneInThreeFlag { get; set; }
        /// <summary>
        /// DateTime ticks count 100 ns, so one hour of protection is 36,000,000,000 ticks; compare
        /// this value against DateTime.Ticks values. It is a signed long under TwosComplement, so 0
        /// takes one byte.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"AvoidBattleEndTime", DataFormat = DataFormat.TwosComplement)]
        public long AvoidBattleEndTime { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
