/*
 * Handles the card, equipment, kongfu and battle-team traffic with the server. Each request method
 * builds one message and sends it without waiting. The answer arrives later through a handler
 * registered in RegisterCardsHandlers, which mostly just re-raises the ack as a C# event. Two
 * messages change state here first: PlayerCardsStateNtf rebuilds the kongfu, equipment and team
 * lists and links worn equipment to cards, and ShopListAck stores the card soul shop. Listeners
 * therefore read these fields during the event, not only the ack.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// The Cards area: card, kongfu, equipment and battle team requests, their ack events, and the
    /// kongfu, equipment and battle team state of PlayerCardsStateNtf. The server sends the changed
    /// player data before each ack, so an ack's handlers see the new state.
    /// </summary>
    public partial class PlayerContext
    {
        /// <summary>
        /// Each entry ties one message type to a handler; all but two only forward the message to
        /// the event of the same name.
        /// </summary>
        private void RegisterCardsHandlers()
        {
            Register<PlayerCardsStateNtf>(OnPlayerCardsStateNtf);
            Register<CardEnhanceAck>(msg => Raise(EventOnCardEnhanceAck, msg));
            Register<CardEvolutionAck>(msg => Raise(EventOnCardEvolutionAck, msg));
            Register<CardSetLockAck>(msg => Raise(EventOnCardSetLockAck, msg));
            Register<CardOverFlyAck>(msg => Raise(EventOnCardOverFlyAck, msg));
            Register<PlayerSelectOneInThreeAck>(msg => Raise(EventOnCardSelectOneInThreeAck, msg));
            // Sacrifice messages surface under the Decompose names: OnCardDecomposeReq sends
            // CardSacrificeReq, and this ack raises EventOnCardDecomposeAck.
            Register<CardSacrificeAck>(msg => Raise(EventOnCardDecomposeAck, msg));
            Register<CardRebornAck>(msg => Raise(EventOnCardRebornAck, msg));
            Register<CardSellAck>(msg => Raise(EventOnCardSellAck, msg));
            // The payload is dropped, so listeners learn only that the combine finished.
            Register<CardFragmentCombineAck>(msg => Raise(EventOnCardFragmentCombineAck));
            // Goes through OnShopListAck so the shop fields are set before its event fires.
            Register<ShopListAck>(OnShopListAck);
            Register<EquipDecomposeAck>(msg => Raise(EventOnEquipDecomposeAck, msg));
            Register<EquipSetAck>(msg => Raise(EventOnEquipSetAck, msg));
            Register<EquipUnSetAck>(msg => Raise(EventOnEquipUnSetAck, msg));
            Register<KongfuSetAck>(msg => Raise(EventOnKongfuSetAck, msg));
            Register<KongfuUnSetAck>(msg => Raise(EventOnKongfuUnSetAck, msg));
            Register<KongfuEnhanceAck>(msg => Raise(EventOnKongfuEnhanceAck, msg));
            Register<KongfuReformAck>(msg => Raise(EventOnKongfuReformAck, msg));
            Register<KongfuDecomposeAck>(msg => Raise(EventOnKongfuDecomposeAck, msg));
            Register<KongfuRobAvoidingFightAck>(msg => Raise(EventOnKongfuRobAvoidingFightAck, msg));
            Register<AutoEquipAck>(msg => Raise(EventOnAutoEquipAck, msg));
            Register<AccompanyAutoEquipAck>(msg => Raise(EventOnAccompanyAutoEquipAck, msg));
            Register<AccompanyEquipSetAck>(msg => Raise(EventOnAccompanyEquipSetAck, msg));
            Register<AccompanyEquipUnSetAck>(msg => Raise(EventOnAccompanyEquipUnSetAck, msg));
            Register<AccompanyKongfuSetAck>(msg => Raise(EventOnAccompanyKongfuSetAck, msg));
            Register<AccompanyKongfuUnSetAck>(msg => Raise(EventOnAccompanyKongfuUnSetAck, msg));
            // The three battle-team acks hand listeners only their Result code, not the whole
            // message.
            Register<BattleTeamChangeCardAck>(msg => Raise(EventOnBattleTeamChangeCardAck, msg.Result));
            Register<BattleTeamChangeAccompanyCardAck>(msg => Raise(EventOnBattleTeamChangeAccompanyCardAck, msg.Result));
            Register<BattleTeamChangeFormationAck>(msg => Raise(EventOnBattleTeamChangeFormationAck, msg.Result));
        }

        #region State

        /// <summary>
        /// The owned kongfus.
        /// </summary>
        public List<KongfuInfo> kongfuInfoList { get; private set; }

        /// <summary>
        /// The owned equipment; IsEquip and OwnerCard tell which team card wears it.
        /// </summary>
        public List<ClientEquipInfo> equipInfoList { get; private set; }

        /// <summary>
        /// The battle team slots, by slot index: what their cards and accompany cards wear.
        /// </summary>
        public List<ProBattleTeamSlotInfo> battleTeamSlotInfoList { get; private set; }

        /// <summary>
        /// True once the new player has picked the first card.
        /// </summary>
        public bool CardSelectOneInThreeFlag { get; private set; }

        /// <summary>
        /// Until then no one can rob the player's kongfu.
        /// </summary>
        public DateTime avoidBattleEndTime { get; private set; }

        /// <summary>
        /// The number of free card soul shop refreshes left, as the last shop list gave it.
        /// </summary>
        public int CardSoulShopFreeRefreshCount { get; private set; }

        /// <summary>
        /// The card soul the player has, and the card soul shop's goods, as the shop list last told.
        /// </summary>
        public int CardSoul { get; private set; }
        public List<ConfMysteryShop> CardSoulShopItemList { get; private set; }

        private void OnPlayerCardsStateNtf(PlayerCardsStateNtf ntf)
        {
            // Both lists are built anew on each notification, so code holding a previous list or
            // its KongfuInfo and ClientEquipInfo objects keeps the old values.
            kongfuInfoList = ntf.KongfuList.ConvertAll(pro => new KongfuInfo(pro.InstanceId, pro.KongfuId, pro.EnhanceLevel, pro.ReformLevel, pro));
            equipInfoList = ntf.EquipList.ConvertAll(pro => new ClientEquipInfo(pro));
            // Stored as the message's own list, not a copy.
            battleTeamSlotInfoList = ntf.BattleTeamSlotList;
            // Marks worn equipment slot by slot; equipment not named in any slot gets no owner
            // here.
            foreach (ProBattleTeamSlotInfo slot in battleTeamSlotInfoList)
            {
                ClientCardInfo accompanyCard;
                // When no owned card has this instance id, accompanyCard stays null, and the
                // accompany equipment below is still marked worn, with a null OwnerCard.
                this._cardDict.TryGetValue(slot.AccompanyCardInstanceId, out accompanyCard);
                // The slot's main card is looked up by slot index once for each equipment id in
                // the slot.
                slot.EquipList.ForEach(instanceId => SetEquipOwner(instanceId, GetCardInfoByBattleTeamIndex(slot.SlotIndex)));
                slot.AccompanyEquipList.ForEach(instanceId => SetEquipOwner(instanceId, accompanyCard));
            }
            CardSelectOneInThreeFlag = ntf.CardSelectOneInThreeFlag;
            // The server value is read as DateTime ticks (100-nanosecond units from year 1
            // onward), with an unspecified Kind.
            avoidBattleEndTime = new DateTime(ntf.AvoidBattleEndTime);
        }

        /// <summary>
        /// Linear search by instance id; an id that is not in equipInfoList is ignored. This only
        /// sets ownership and never clears IsEquip.
        /// </summary>
        private void SetEquipOwner(ulong instanceId, ClientCardInfo owner)
        {
            ClientEquipInfo equip = equipInfoList.Find(e => e.InstanceId == instanceId);
            if (equip != null)
            {
                equip.IsEquip = true;
                equip.OwnerCard = owner;
            }
        }

        private void OnShopListAck(ShopListAck ack)
        {
            CardSoulShopFreeRefreshCount = ack.FreeRefreshNum;
            CardSoul = ack.CardSoul;
            // One entry per id, in the server's order; an unknown id leaves a null in its place.
            CardSoulShopItemList = ack.ShopItemIdList.ConvertAll(id => LogicDataHelper.ConfigDataLoader.GetMysteryShopItem(id));
            Raise(EventOnShopListAck, ack);
        }

        #endregion

        #region Cards

        public event Action<CardEnhanceAck> EventOnCardEnhanceAck;
        public event Action<CardEvolutionAck> EventOnCardEvolutionAck;
        public event Action<CardSetLockAck> EventOnCardSetLockAck;
        public event Action<CardOverFlyAck> EventOnCardOverFlyAck;
        public event Action<PlayerSelectOneInThreeAck> EventOnCardSelectOneInThreeAck;
        public event Action<CardSacrificeAck> EventOnCardDecomposeAck;
        public event Action<CardRebornAck> EventOnCardRebornAck;
        public event Action<CardSellAck> EventOnCardSellAck;
        public event Action EventOnCardFragmentCombineAck;
        public event Action<ShopListAck> EventOnShopListAck;

        /// <summary>
        /// Every request method below only sends; the outcome comes back as the matching ack event.
        /// isContinuous is passed to the server as is.
        /// </summary>
        public void OnCardEnhanceReq(ulong cardInstanceId, bool isContinuous)
        {
            Send(new CardEnhanceReq { InstanceId = cardInstanceId, IsContinuous = isContinuous });
        }

        public void OnCardEvolutionReq(ulong cardInstanceId)
        {
            Send(new CardEvolutionReq { InstanceId = cardInstanceId });
        }

        /// <summary>
        /// Sends the wanted lock state outright instead of toggling.
        /// </summary>
        public void OnCardSetLock(ulong cardInstanceId, bool isLock)
        {
            Send(new CardSetLockReq { InstanceId = cardInstanceId, IsLock = isLock });
        }

        public void OnCardOverFlyReq(ulong cardInstanceId)
        {
            Send(new CardOverFlyReq { InstanceId = cardInstanceId });
        }

        /// <summary>
        /// CardSelectOneInThreeFlag is read from PlayerCardsStateNtf, not from this ack.
        /// </summary>
        public void OnCardSelectOneInThreeReq(int index)
        {
            Send(new PlayerSelectOneInThreeReq { Index = index });
        }

        /// <summary>
        /// The ids are copied into the request, so the caller may reuse its list after the call.
        /// </summary>
        public void OnCardDecomposeReq(List<ulong> cardInstanceIdList)
        {
            CardSacrificeReq req = new CardSacrificeReq();
            req.InstanceIdList.AddRange(cardInstanceIdList);
            Send(req);
        }

        public void OnCardRebornReq(ulong cardInstanceId)
        {
            Send(new CardRebornReq { InstanceId = cardInstanceId });
        }

        public void OnCardSell(List<ulong> cardInstanceIdList)
        {
            CardSellReq req = new CardSellReq();
            req.InstanceIdList.AddRange(cardInstanceIdList);
            Send(req);
        }

        public void OnCardFragmentCombine(int cardId)
        {
            Send(new CardFragmentCombineReq { CardId = cardId });
        }

        public void OnCardSoulShopListReq()
        {
            Send(new CardSoulShopListReq());
        }

        #endregion

        #region Equipment and kongfu

        public event Action<EquipDecomposeAck> EventOnEquipDecomposeAck;
        public event Action<EquipSetAck> EventOnEquipSetAck;
        public event Action<EquipUnSetAck> EventOnEquipUnSetAck;
        public event Action<KongfuSetAck> EventOnKongfuSetAck;
        public event Action<KongfuUnSetAck> EventOnKongfuUnSetAck;
        public event Action<KongfuEnhanceAck> EventOnKongfuEnhanceAck;
        public event Action<KongfuReformAck> EventOnKongfuReformAck;
        public event Action<KongfuDecomposeAck> EventOnKongfuDecomposeAck;
        public event Action<KongfuRobAvoidingFightAck> EventOnKongfuRobAvoidingFightAck;

        public void OnEquipDecompose(List<ulong> equipInstanceIdList)
        {
            EquipDecomposeReq req = new EquipDecomposeReq();
            req.InstanceIdList.AddRange(equipInstanceIdList);
            Send(req);
        }

        /// <summary>
        /// slotIndex picks the battle-team slot and equipIndex the position among that card's
        /// equipment; equipInstanceId is what goes there.
        /// </summary>
        public void OnBattleTeamChangeEquip(int slotIndex, int equipIndex, ulong equipInstanceId)
        {
            Send(new EquipSetReq { SlotIndex = slotIndex, EquipIndex = equipIndex, InstanceId = equipInstanceId });
        }

        public void OnBattleTeamEquipUnSet(int slotIndex, int equipIndex)
        {
            Send(new EquipUnSetReq { SlotIndex = slotIndex, EquipIndex = equipIndex });
        }

        /// <summary>
        /// Same addressing as equipment, with kongfuIndex as the kongfu position.
        /// </summary>
        public void OnBattleTeamChangeKongfu(int slotIndex, int kongfuIndex, ulong kongfuInstanceId)
        {
            Send(new KongfuSetReq { SlotIndex = slotIndex, KongfuIndex = kongfuIndex, InstanceId = kongfuInstanceId });
        }

        public void OnBattleTeamKongfuUnSet(int slotIndex, int kongfuIndex)
        {
            Send(new KongfuUnSetReq { SlotIndex = slotIndex, KongfuIndex = kongfuIndex });
        }

        public void OnKongfuEnhance(ulong kongfuInstanceId, List<ulong> costKongfuList)
        {
            // The kongfu being enhanced, plus the instance ids of the kongfus used as material,
            // copied into the request.
            KongfuEnhanceReq req = new KongfuEnhanceReq { InstanceId = kongfuInstanceId };
            req.CostInstanceIdList.AddRange(costKongfuList);
            Send(req);
        }

        public void OnKongfuReform(ulong kongfuInstanceId)
        {
            Send(new KongfuReformReq { InstanceId = kongfuInstanceId });
        }

        public void OnKongfuDecompose(List<ulong> kongfuInstanceIdList)
        {
            KongfuDecomposeReq req = new KongfuDecomposeReq();
            req.InstanceIdList.AddRange(kongfuInstanceIdList);
            Send(req);
        }

        /// <summary>
        /// Its ack handler only raises the event; avoidBattleEndTime is set from
        /// PlayerCardsStateNtf.
        /// </summary>
        public void OnKongfuRobAvoidingFightReq()
        {
            Send(new KongfuRobAvoidingFightReq());
        }

        #endregion

        #region Battle team

        public event Action<AutoEquipAck> EventOnAutoEquipAck;
        public event Action<AccompanyAutoEquipAck> EventOnAccompanyAutoEquipAck;
        public event Action<AccompanyEquipSetAck> EventOnAccompanyEquipSetAck;
        public event Action<AccompanyEquipUnSetAck> EventOnAccompanyEquipUnSetAck;
        public event Action<AccompanyKongfuSetAck> EventOnAccompanyKongfuSetAck;
        public event Action<AccompanyKongfuUnSetAck> EventOnAccompanyKongfuUnSetAck;
        public event Action<int> EventOnBattleTeamChangeCardAck;
        public event Action<int> EventOnBattleTeamChangeAccompanyCardAck;
        public event Action<int> EventOnBattleTeamChangeFormationAck;

        /// <summary>
        /// The slot index is unsigned here, unlike in the set and unset requests.
        /// </summary>
        public void OnAutoEquipReq(uint slotIndex)
        {
            Send(new AutoEquipReq { SlotIndex = slotIndex });
        }

        public void OnAccompanyAutoEquipReq(uint slotIndex)
        {
            Send(new AccompanyAutoEquipReq { SlotIndex = slotIndex });
        }

        /// <summary>
        /// Accompany equipment is addressed by masterCardIndex and equipIndex, the same shape as
        /// the main card's requests.
        /// </summary>
        public void OnBattleTeamChangeAccompanyEquip(int masterCardIndex, int equipIndex, ulong equipInstanceId)
        {
            Send(new AccompanyEquipSetReq { MasterCardIndex = masterCardIndex, EquipIndex = equipIndex, InstanceId = equipInstanceId });
        }

        public void OnBattleTeamAccompanyEquipUnSet(int masterCardIndex, int equipIndex)
        {
            Send(new AccompanyEquipUnSetReq { MasterCardIndex = masterCardIndex, EquipIndex = equipIndex });
        }

        public void OnBattleTeamChangeAccompanyKongfu(int masterCardIndex, int kongfuIndex, ulong kongfuInstanceId)
        {
            Send(new AccompanyKongfuSetReq { MasterCardIndex = masterCardIndex, KongfuIndex = kongfuIndex, InstanceId = kongfuInstanceId });
        }

        public void OnBattleTeamAccompanyKongfuUnSet(int masterCardIndex, int kongfuIndex)
        {
            Send(new AccompanyKongfuUnSetReq { MasterCardIndex = masterCardIndex, KongfuIndex = kongfuIndex });
        }

        /// <summary>
        /// Sends which card leaves (src) and which takes its place (dst) at position index; the
        /// result code arrives through EventOnBattleTeamChangeCardAck.
        /// </summary>
        public void OnBattleTeamChangeCard(uint index, ulong srcCardInstanceId, ulong destCardInstanceId)
        {
            Send(new BattleTeamChangeCardReq { Index = index, SrcInstanceId = srcCardInstanceId, DstInstanceId = destCardInstanceId });
        }

        /// <summary>
        /// Same shape for the accompany card at that position; its result code comes through
        /// EventOnBattleTeamChangeAccompanyCardAck.
        /// </summary>
        public void OnBattleTeamChangeAccompanyCard(uint index, ulong srcCardInstanceId, ulong destCardInstanceId)
        {
            Send(new BattleTeamChangeAccompanyCardReq { Index = index, SrcInstanceId = srcCardInstanceId, DstInstanceId = destCardInstanceId });
        }

        /// <summary>
        /// Card cardInstanceIdList[i] goes to slot cardIndexList[i], on grid gridList[i].
        /// </summary>
        public void OnBattleTeamChangeFormation(List<ulong> cardInstanceIdList, List<uint> cardIndexList, List<int> gridList)
        {
            // The three lists go out as given and pair only by position: ids [a, b], indexes [0,
            // 1] and grids [4, 2] put a in slot 0 on grid 4 and b in slot 1 on grid 2.
            BattleTeamChangeFormationReq req = new BattleTeamChangeFormationReq();
            req.CardInstanceIdList.AddRange(cardInstanceIdList);
            req.CardIndexList.AddRange(cardIndexList);
            req.GridList.AddRange(gridList);
            Send(req);
        }

        #endregion
    }
}
