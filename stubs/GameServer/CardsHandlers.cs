// Stand-in for the game server: the Cards area's requests (cards, kongfu, equipment, battle team), applied to the player with the design tables' costs and checks.
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    /// <summary>
    /// Each request changes the player only when every check passes. The player's data (info, cards,
    /// items, PlayerCardsStateNtf, the main scene's figures) goes out before each ack.
    /// </summary>
    public static class CardsHandlers
    {
        public const int ResultOk = 0;

        /// <summary>
        /// The rules refuse it: wrong slot, place or kind, a slot or place not unlocked, nothing to do.
        /// </summary>
        public const int ResultInvalid = -1;
        public const int ResultGameMoneyLack = -2;
        public const int ResultGoldMoneyLack = -3;

        /// <summary>
        /// The level limit: nothing above it; for a kongfu enhance, reached by this enhance, the rest of
        /// the experience being lost.
        /// </summary>
        public const int ResultLevelMax = -4;

        /// <summary>
        /// A locked, team or accompany card, or a worn equipment or kongfu, named for selling or spending.
        /// </summary>
        public const int ResultNotFree = -5;

        /// <summary>
        /// Too few card copies or fragments.
        /// </summary>
        public const int ResultMaterialLack = -6;

        /// <summary>
        /// The request names what the player does not have: the client's data is stale.
        /// </summary>
        public const int ResultDirtyData = -100;

        public static void Register(Server server)
        {
            On<CardEnhanceReq>(server, (p, d, req) => new CardEnhanceAck { Result = CardEnhance(p, d, req) });
            On<CardEvolutionReq>(server, (p, d, req) => new CardEvolutionAck { Result = CardEvolution(p, d, req.InstanceId) });
            On<CardSetLockReq>(server, (p, d, req) => new CardSetLockAck { Result = CardSetLock(p, req) });
            On<CardOverFlyReq>(server, (p, d, req) => new CardOverFlyAck { Result = CardOverFly(p, d, req.InstanceId) });
            On<PlayerSelectOneInThreeReq>(server, (p, d, req) => new PlayerSelectOneInThreeAck { Result = SelectOneInThree(p, d, req.Index) });
            On<CardSacrificeReq>(server, (p, d, req) => new CardSacrificeAck { Result = CardSacrifice(p, d, req.InstanceIdList) });
            On<CardRebornReq>(server, (p, d, req) => new CardRebornAck { Result = CardReborn(p, d, req.InstanceId) });
            On<CardSellReq>(server, (p, d, req) => new CardSellAck { Result = CardSell(p, d, req.InstanceIdList) });
            On<CardFragmentCombineReq>(server, (p, d, req) => new CardFragmentCombineAck { Result = CardFragmentCombine(p, d, req.CardId) });
            On<CardSoulShopListReq>(server, (p, d, req) => MakeCardSoulShopList(p, d));
            On<EquipDecomposeReq>(server, (p, d, req) => new EquipDecomposeAck { Result = EquipDecompose(p, d, req.InstanceIdList) });
            On<EquipSetReq>(server, (p, d, req) => new EquipSetAck { Result = SetEquip(p, d, req.SlotIndex, false, req.EquipIndex, req.InstanceId) });
            On<EquipUnSetReq>(server, (p, d, req) => new EquipUnSetAck { Result = SetEquip(p, d, req.SlotIndex, false, req.EquipIndex, 0) });
            On<KongfuSetReq>(server, (p, d, req) => new KongfuSetAck { Result = SetKongfu(p, d, req.SlotIndex, false, req.KongfuIndex, req.InstanceId) });
            On<KongfuUnSetReq>(server, (p, d, req) => new KongfuUnSetAck { Result = SetKongfu(p, d, req.SlotIndex, false, req.KongfuIndex, 0) });
            On<AccompanyEquipSetReq>(server, (p, d, req) => new AccompanyEquipSetAck { Result = SetEquip(p, d, req.MasterCardIndex, true, req.EquipIndex, req.InstanceId) });
            On<AccompanyEquipUnSetReq>(server, (p, d, req) => new AccompanyEquipUnSetAck { Result = SetEquip(p, d, req.MasterCardIndex, true, req.EquipIndex, 0) });
            On<AccompanyKongfuSetReq>(server, (p, d, req) => new AccompanyKongfuSetAck { Result = SetKongfu(p, d, req.MasterCardIndex, true, req.KongfuIndex, req.InstanceId) });
            On<AccompanyKongfuUnSetReq>(server, (p, d, req) => new AccompanyKongfuUnSetAck { Result = SetKongfu(p, d, req.MasterCardIndex, true, req.KongfuIndex, 0) });
            On<AutoEquipReq>(server, (p, d, req) => new AutoEquipAck { Result = AutoEquip(p, d, (int)req.SlotIndex, false) });
            On<AccompanyAutoEquipReq>(server, (p, d, req) => new AccompanyAutoEquipAck { Result = AutoEquip(p, d, (int)req.SlotIndex, true) });
            On<KongfuEnhanceReq>(server, (p, d, req) => new KongfuEnhanceAck { Result = KongfuEnhance(p, d, req.InstanceId, req.CostInstanceIdList) });
            On<KongfuReformReq>(server, (p, d, req) => new KongfuReformAck { Result = KongfuReform(p, d, req.InstanceId) });
            On<KongfuDecomposeReq>(server, (p, d, req) => new KongfuDecomposeAck { Result = KongfuDecompose(p, d, req.InstanceIdList) });
            On<KongfuRobAvoidingFightReq>(server, (p, d, req) => new KongfuRobAvoidingFightAck { Result = AvoidFight(p, d) });
            On<BattleTeamChangeCardReq>(server, (p, d, req) => new BattleTeamChangeCardAck { Result = ChangeTeamCard(p, d, (int)req.Index, req.SrcInstanceId, req.DstInstanceId) });
            On<BattleTeamChangeAccompanyCardReq>(server, (p, d, req) => new BattleTeamChangeAccompanyCardAck { Result = ChangeAccompanyCard(p, d, (int)req.Index, req.SrcInstanceId, req.DstInstanceId) });
            On<BattleTeamChangeFormationReq>(server, (p, d, req) => new BattleTeamChangeFormationAck { Result = ChangeFormation(p, d, req) });
        }

        /// <summary>
        /// Requests before login are dropped.
        /// </summary>
        private static void On<TReq>(Server server, Func<Player, ServerData, TReq, object> handler)
        {
            server.HandleAfterLogin<TReq>((session, req) =>
            {
                Player player = session.Server.Player;
                object ack = handler(player, session.Server.Data, req);
                session.Send(player.ToInfoNtf());
                session.Send(player.ToCardListNtf());
                session.Send(player.ToItemListNtf());
                session.Send(player.ToCardsStateNtf());
                session.Send(MainSceneHandlers.MakeMainSceneInfo(session.Server.Data, player));
                session.Send(ack);
            });
        }

        #region Cards

        /// <summary>
        /// A level costs the game money of its CardLevelInfo.Exp less the card's experience; there is no
        /// level past the last row.
        /// </summary>
        private static int CardEnhance(Player player, ServerData data, CardEnhanceReq req)
        {
            ProCardInfo card = player.FindCard(req.InstanceId);
            if (card == null)
            {
                return ResultDirtyData;
            }
            Dictionary<int, ConfCardLevelInfo> levels = data.LoadTable<int, ConfCardLevelInfo>("CardLevelInfo.json");
            int count = 0;
            do
            {
                if (!levels.ContainsKey(card.Level) || !levels.ContainsKey(card.Level + 1))
                {
                    return count > 0 ? ResultOk : ResultLevelMax;
                }
                int cost = Math.Max(0, levels[card.Level].Exp - card.Exp);
                if (cost > player.GameMoney)
                {
                    return count > 0 ? ResultOk : ResultGameMoneyLack;
                }
                player.GameMoney -= cost;
                card.Level++;
                card.Exp = 0;
                count++;
            }
            while (req.IsContinuous);
            return ResultOk;
        }

        /// <summary>
        /// The card's evolution template names the cost of each step (copies of the card, money); the next
        /// evolution level names the card level and overfly level it needs.
        /// </summary>
        private static int CardEvolution(Player player, ServerData data, ulong instanceId)
        {
            ProCardInfo card = player.FindCard(instanceId);
            if (card == null)
            {
                return ResultDirtyData;
            }
            ConfCardEvolutionTemplate template = Row<ConfCardEvolutionTemplate>(data, "CardEvolutionTemplate.json", Row<ConfCardInfo>(data, "CardInfo.json", card.CardId).EvolutionTemplateId);
            int step = (int)card.EvolutionLevel;
            ConfCardEvolutionLevelInfo next = Row<ConfCardEvolutionLevelInfo>(data, "CardEvolutionLevelInfo.json", step + 1);
            ConfCardEvolutionCost cost = template != null && step < template.EvolutionCostIdList.Count ? Row<ConfCardEvolutionCost>(data, "CardEvolutionCost.json", template.EvolutionCostIdList[step]) : null;
            if (next == null || cost == null)
            {
                return ResultLevelMax;
            }
            if (card.Level < next.NeedCardLevel || card.OverFlyLevel < next.NeedCardFlyLevel)
            {
                return ResultInvalid;
            }
            List<ProCardInfo> copies = player.Cards.Where(other => other != card && other.CardId == card.CardId && player.IsCardFree(other)).Take(cost.SelfCardNum).ToList();
            if (copies.Count < cost.SelfCardNum)
            {
                return ResultMaterialLack;
            }
            if (cost.GameMoney > player.GameMoney)
            {
                return ResultGameMoneyLack;
            }
            player.GameMoney -= cost.GameMoney;
            player.Cards.RemoveAll(copies.Contains);
            card.EvolutionLevel++;
            return ResultOk;
        }

        private static int CardSetLock(Player player, CardSetLockReq req)
        {
            ProCardInfo card = player.FindCard(req.InstanceId);
            if (card == null)
            {
                return ResultDirtyData;
            }
            card.IsLocked = req.IsLock;
            return ResultOk;
        }

        /// <summary>
        /// A card of the last CardLevelInfo level goes to the next CardOverFlyLevelInfo level, back at
        /// level 1.
        /// </summary>
        private static int CardOverFly(Player player, ServerData data, ulong instanceId)
        {
            ProCardInfo card = player.FindCard(instanceId);
            if (card == null)
            {
                return ResultDirtyData;
            }
            if (Row<ConfCardLevelInfo>(data, "CardLevelInfo.json", card.Level + 1) != null)
            {
                return ResultInvalid;
            }
            if (Row<ConfCardOverFlyLevelInfo>(data, "CardOverFlyLevelInfo.json", card.OverFlyLevel + 1) == null)
            {
                return ResultLevelMax;
            }
            card.OverFlyLevel++;
            card.Level = 1;
            card.Exp = 0;
            return ResultOk;
        }

        /// <summary>
        /// Once per player: the card goes to the first free unlocked team slot, if any.
        /// </summary>
        private static int SelectOneInThree(Player player, ServerData data, int index)
        {
            if (player.CardSelectOneInThreeFlag || index < 0 || index > 2)
            {
                return ResultInvalid;
            }
            ProCardInfo card = player.AddCard(data.GetConst(ConfigableConstId.CardSelectOneInThreeCardId1 + index));
            foreach (ConfBattleTeamSlotUnlock slot in data.LoadTable<int, ConfBattleTeamSlotUnlock>("BattleTeamSlotUnlock.json").Values.OrderBy(slot => slot.Index))
            {
                if (slot.UnlockPlayerLevel <= player.Level && player.GetTeamCard(slot.Index) == null)
                {
                    card.BattleTeamSlotIndex = slot.Index;
                    break;
                }
            }
            player.CardSelectOneInThreeFlag = true;
            return ResultOk;
        }

        /// <summary>
        /// Each card gives its SacrificeGuardSoul as card soul.
        /// </summary>
        private static int CardSacrifice(Player player, ServerData data, List<ulong> instanceIds)
        {
            List<ProCardInfo> cards;
            int result = TakeFreeCards(player, instanceIds, out cards);
            if (result == ResultOk)
            {
                player.CardSoul += cards.Sum(card => Row<ConfCardInfo>(data, "CardInfo.json", card.CardId).SacrificeGuardSoul);
                player.Cards.RemoveAll(cards.Contains);
            }
            return result;
        }

        /// <summary>
        /// The card goes back to level 1; the money of its levels comes back.
        /// </summary>
        private static int CardReborn(Player player, ServerData data, ulong instanceId)
        {
            ProCardInfo card = player.FindCard(instanceId);
            if (card == null)
            {
                return ResultDirtyData;
            }
            if (card.Level <= 1)
            {
                return ResultInvalid;
            }
            Dictionary<int, ConfCardLevelInfo> levels = data.LoadTable<int, ConfCardLevelInfo>("CardLevelInfo.json");
            player.GameMoney += Enumerable.Range(1, card.Level - 1).Sum(level => levels.ContainsKey(level) ? levels[level].Exp : 0) + card.Exp;
            card.Level = 1;
            card.Exp = 0;
            return ResultOk;
        }

        /// <summary>
        /// Each card gives its SellGameMoney plus the BasicGameMoney of its star.
        /// </summary>
        private static int CardSell(Player player, ServerData data, List<ulong> instanceIds)
        {
            List<ProCardInfo> cards;
            int result = TakeFreeCards(player, instanceIds, out cards);
            if (result == ResultOk)
            {
                foreach (ProCardInfo card in cards)
                {
                    ConfCardInfo conf = Row<ConfCardInfo>(data, "CardInfo.json", card.CardId);
                    ConfCardSellBasicInfo basic = Row<ConfCardSellBasicInfo>(data, "CardSellBasicInfo.json", conf.Star);
                    player.GameMoney += conf.SellGameMoney + (basic != null ? basic.BasicGameMoney : 0);
                }
                player.Cards.RemoveAll(cards.Contains);
            }
            return result;
        }

        /// <summary>
        /// FragmentCount fragments make the card.
        /// </summary>
        private static int CardFragmentCombine(Player player, ServerData data, int cardId)
        {
            ConfCardInfo conf = Row<ConfCardInfo>(data, "CardInfo.json", cardId);
            if (conf == null || conf.FragmentCount == 0)
            {
                return ResultInvalid;
            }
            int owned;
            player.CardFragments.TryGetValue(cardId, out owned);
            if (owned < conf.FragmentCount)
            {
                return ResultMaterialLack;
            }
            player.CardFragments[cardId] = owned - conf.FragmentCount;
            player.AddCard(cardId);
            return ResultOk;
        }

        /// <summary>
        /// The card soul shop sells the MysteryShop rows priced in card soul.
        /// </summary>
        private static ShopListAck MakeCardSoulShopList(Player player, ServerData data)
        {
            ShopListAck ack = new ShopListAck { FreeRefreshNum = CardSoulShopFreeRefreshNum(player, data), CardSoul = player.CardSoul };
            ack.ShopItemIdList.AddRange(data.LoadTable<int, ConfMysteryShop>("MysteryShop.json").Values.Where(row => row.CurrencyType == CurrencyType.CardSoul).Select(row => row.ID));
            return ack;
        }

        /// <summary>
        /// One free refresh once CardSoulShopFreeRefreshCD hours have passed since the last.
        /// </summary>
        private static int CardSoulShopFreeRefreshNum(Player player, ServerData data)
        {
            int hours = data.GetConst(ConfigableConstId.CardSoulShopFreeRefreshCD);
            return DateTime.Now >= player.CardSoulShopLastFreeRefreshTime.AddHours(hours) ? 1 : 0;
        }

        /// <summary>
        /// All the cards, each once and free, or none.
        /// </summary>
        private static int TakeFreeCards(Player player, List<ulong> instanceIds, out List<ProCardInfo> cards)
        {
            cards = instanceIds.Distinct().Select(player.FindCard).ToList();
            return CheckFree(cards, player.IsCardFree);
        }

        #endregion

        #region Equipment and kongfu

        /// <summary>
        /// Each gives its Price plus the money spent enhancing it.
        /// </summary>
        private static int EquipDecompose(Player player, ServerData data, List<ulong> instanceIds)
        {
            List<ProEquipInfo> equips = instanceIds.Distinct().Select(id => player.Equips.Find(equip => equip.InstanceId == id)).ToList();
            int result = CheckFree(equips, equip => !player.IsWorn(equip.InstanceId));
            if (result == ResultOk)
            {
                player.GameMoney += equips.Sum(equip => Row<ConfEquip>(data, "Equip.json", equip.EquipId).Price + (int)equip.EnhanceGameMoney);
                player.Equips.RemoveAll(equips.Contains);
            }
            return result;
        }

        /// <summary>
        /// Each gives one KongfuDecomposeKongfuId item.
        /// </summary>
        private static int KongfuDecompose(Player player, ServerData data, List<ulong> instanceIds)
        {
            List<ProKongfuInfo> kongfus = instanceIds.Distinct().Select(id => player.Kongfus.Find(kongfu => kongfu.InstanceId == id)).ToList();
            int result = CheckFree(kongfus, kongfu => !player.IsWorn(kongfu.InstanceId));
            if (result == ResultOk)
            {
                player.AddItem(ItemType.Item, data.GetConst(ConfigableConstId.KongfuDecomposeKongfuId), kongfus.Count);
                player.Kongfus.RemoveAll(kongfus.Contains);
            }
            return result;
        }

        /// <summary>
        /// Some were named, each found, and all free.
        /// </summary>
        private static int CheckFree<T>(List<T> things, Func<T, bool> isFree) where T : class
        {
            if (things.Count == 0)
            {
                return ResultInvalid;
            }
            if (things.Contains(null))
            {
                return ResultDirtyData;
            }
            return things.All(isFree) ? ResultOk : ResultNotFree;
        }

        /// <summary>
        /// The cost kongfus give their EnhanceExp, for EnhanceExp x KongfuEnhanceGameMoneyRatio% game
        /// money; a level takes the KongfuLevelInfo experience of the kongfu's star, up to EnhanceLevelMax.
        /// </summary>
        private static int KongfuEnhance(Player player, ServerData data, ulong instanceId, List<ulong> costIds)
        {
            ProKongfuInfo kongfu = player.Kongfus.Find(k => k.InstanceId == instanceId);
            List<ProKongfuInfo> costs = costIds.Distinct().Select(id => player.Kongfus.Find(k => k.InstanceId == id)).ToList();
            if (kongfu == null || costs.Contains(null))
            {
                return ResultDirtyData;
            }
            ConfKongfu conf = Row<ConfKongfu>(data, "Kongfu.json", kongfu.KongfuId);
            if (costs.Count == 0 || costs.Contains(kongfu) || kongfu.EnhanceLevel >= conf.EnhanceLevelMax)
            {
                return ResultInvalid;
            }
            if (costs.Any(cost => player.IsWorn(cost.InstanceId)))
            {
                return ResultNotFree;
            }
            int exp = costs.Sum(cost => Row<ConfKongfu>(data, "Kongfu.json", cost.KongfuId).EnhanceExp);
            int money = exp * data.GetConst(ConfigableConstId.KongfuEnhanceGameMoneyRatio) / 100;
            if (money > player.GameMoney)
            {
                return ResultGameMoneyLack;
            }
            player.GameMoney -= money;
            player.Kongfus.RemoveAll(costs.Contains);
            kongfu.EnhanceExp += (uint)exp;
            Dictionary<int, ConfKongfuLevelInfo> levels = data.LoadTable<int, ConfKongfuLevelInfo>("KongfuLevelInfo.json");
            ConfKongfuLevelInfo level;
            while (kongfu.EnhanceLevel < conf.EnhanceLevelMax && levels.TryGetValue((int)kongfu.EnhanceLevel, out level)
                && conf.Star >= 1 && conf.Star <= level.ExpList.Count && kongfu.EnhanceExp >= level.ExpList[conf.Star - 1])
            {
                kongfu.EnhanceExp -= level.ExpList[conf.Star - 1];
                kongfu.EnhanceLevel++;
            }
            if (kongfu.EnhanceLevel >= conf.EnhanceLevelMax)
            {
                kongfu.EnhanceExp = 0;
                return ResultLevelMax;
            }
            return ResultOk;
        }

        /// <summary>
        /// A reform level costs the game money its step of the kongfu's reform template names, up to
        /// ReformLevelMax.
        /// </summary>
        private static int KongfuReform(Player player, ServerData data, ulong instanceId)
        {
            ProKongfuInfo kongfu = player.Kongfus.Find(k => k.InstanceId == instanceId);
            if (kongfu == null)
            {
                return ResultDirtyData;
            }
            ConfKongfu conf = Row<ConfKongfu>(data, "Kongfu.json", kongfu.KongfuId);
            ConfKongfuReformTemplate template = Row<ConfKongfuReformTemplate>(data, "KongfuReformTemplate.json", conf.ReformTemplateId);
            int step = (int)kongfu.ReformLevel;
            ConfKongfuReformCost cost = template != null && step < template.ReformCostIdList.Count ? Row<ConfKongfuReformCost>(data, "KongfuReformCost.json", template.ReformCostIdList[step]) : null;
            if (step >= conf.ReformLevelMax || cost == null)
            {
                return ResultLevelMax;
            }
            if (cost.GameMoney > player.GameMoney)
            {
                return ResultGameMoneyLack;
            }
            player.GameMoney -= cost.GameMoney;
            kongfu.ReformLevel++;
            return ResultOk;
        }

        /// <summary>
        /// One KongfuRobAvoidFightItemCost item, else KongfuRobAvoidFightGoldCost gold, adds
        /// KongfuRobAvoidFightOneShootTime minutes of protection.
        /// </summary>
        private static int AvoidFight(Player player, ServerData data)
        {
            if (!player.SpendItem(data.GetConst(ConfigableConstId.KongfuRobAvoidFightItemCost), 1))
            {
                int gold = data.GetConst(ConfigableConstId.KongfuRobAvoidFightGoldCost);
                if (gold > player.GoldMoney)
                {
                    return ResultGoldMoneyLack;
                }
                player.GoldMoney -= gold;
            }
            DateTime from = player.AvoidBattleEndTime > DateTime.Now ? player.AvoidBattleEndTime : DateTime.Now;
            player.AvoidBattleEndTime = from.AddMinutes(data.GetConst(ConfigableConstId.KongfuRobAvoidFightOneShootTime));
            return ResultOk;
        }

        #endregion

        #region Battle team

        /// <summary>
        /// Instance 0 empties the place. An equipment worn elsewhere moves here.
        /// </summary>
        private static int SetEquip(Player player, ServerData data, int slotIndex, bool accompany, int place, ulong instanceId)
        {
            ProEquipInfo equip = instanceId == 0 ? null : player.Equips.Find(e => e.InstanceId == instanceId);
            if (instanceId != 0 && equip == null)
            {
                return ResultDirtyData;
            }
            if (equip != null && (int)Row<ConfEquip>(data, "Equip.json", equip.EquipId).SubType - 1 != place)
            {
                return ResultInvalid;
            }
            return SetPlace(player, data, slotIndex, accompany, place, instanceId, true);
        }

        private static int SetKongfu(Player player, ServerData data, int slotIndex, bool accompany, int place, ulong instanceId)
        {
            ProKongfuInfo kongfu = instanceId == 0 ? null : player.Kongfus.Find(k => k.InstanceId == instanceId);
            if (instanceId != 0 && kongfu == null)
            {
                return ResultDirtyData;
            }
            if (kongfu != null && (int)Row<ConfKongfu>(data, "Kongfu.json", kongfu.KongfuId).SubType - 1 != place)
            {
                return ResultInvalid;
            }
            return SetPlace(player, data, slotIndex, accompany, place, instanceId, false);
        }

        /// <summary>
        /// The slot's card, or its accompany card once the AccompanyEquipKongfuUnlock row of the slot
        /// allows the player's level, gets the equipment or kongfu at that place.
        /// </summary>
        private static int SetPlace(Player player, ServerData data, int slotIndex, bool accompany, int place, ulong instanceId, bool isEquip)
        {
            List<ulong> places = GetPlaces(player, data, slotIndex, accompany, isEquip);
            if (places == null || place < 0 || place >= places.Count || (instanceId == 0 && places[place] == 0))
            {
                return ResultInvalid;
            }
            if (instanceId != 0)
            {
                foreach (ProBattleTeamSlotInfo slot in player.TeamSlots)
                {
                    foreach (List<ulong> worn in new List<ulong>[] { slot.EquipList, slot.KongfuList, slot.AccompanyEquipList, slot.AccompanyKongfuList })
                    {
                        for (int i = 0; i < worn.Count; i++)
                        {
                            worn[i] = worn[i] == instanceId ? 0 : worn[i];
                        }
                    }
                }
            }
            places[place] = instanceId;
            return ResultOk;
        }

        /// <summary>
        /// Null when the slot has no such card or its places are not unlocked.
        /// </summary>
        private static List<ulong> GetPlaces(Player player, ServerData data, int slotIndex, bool accompany, bool isEquip)
        {
            if (slotIndex < 0 || player.GetTeamCard(slotIndex) == null)
            {
                return null;
            }
            ProBattleTeamSlotInfo slot = player.GetSlot(slotIndex);
            if (!accompany)
            {
                return isEquip ? slot.EquipList : slot.KongfuList;
            }
            ConfAccompanyEquipKongfuUnlock unlock = Row<ConfAccompanyEquipKongfuUnlock>(data, "AccompanyEquipKongfuUnlock.json", slotIndex);
            if (slot.AccompanyCardInstanceId == 0 || unlock == null || (isEquip ? unlock.EquipUnlockPlayerLevel : unlock.KongfuUnlockPlayerLevel) > player.Level)
            {
                return null;
            }
            return isEquip ? slot.AccompanyEquipList : slot.AccompanyKongfuList;
        }

        /// <summary>
        /// Each empty place gets the free equipment of its kind with the most stars, then the highest
        /// enhance level.
        /// </summary>
        private static int AutoEquip(Player player, ServerData data, int slotIndex, bool accompany)
        {
            List<ulong> places = GetPlaces(player, data, slotIndex, accompany, true);
            if (places == null)
            {
                return ResultInvalid;
            }
            for (int place = 0; place < places.Count; place++)
            {
                ProEquipInfo best = player.Equips
                    .Where(equip => !player.IsWorn(equip.InstanceId) && (int)Row<ConfEquip>(data, "Equip.json", equip.EquipId).SubType - 1 == place)
                    .OrderByDescending(equip => Row<ConfEquip>(data, "Equip.json", equip.EquipId).Star).ThenByDescending(equip => equip.EnhanceLevel)
                    .FirstOrDefault();
                if (places[place] == 0 && best != null)
                {
                    places[place] = best.InstanceId;
                }
            }
            return ResultOk;
        }

        /// <summary>
        /// Card dstId (0: none) takes slot index from srcId (0: the slot was empty), once the slot's
        /// BattleTeamSlotUnlock row allows the player's level. The team keeps at least one card.
        /// </summary>
        private static int ChangeTeamCard(Player player, ServerData data, int index, ulong srcId, ulong dstId)
        {
            ConfBattleTeamSlotUnlock unlock = Row<ConfBattleTeamSlotUnlock>(data, "BattleTeamSlotUnlock.json", index);
            if (unlock == null || unlock.UnlockPlayerLevel > player.Level)
            {
                return ResultInvalid;
            }
            ProCardInfo src = player.GetTeamCard(index);
            ProCardInfo dst = dstId == 0 ? null : player.FindCard(dstId);
            if ((src == null ? 0 : src.InstanceId) != srcId || (dstId != 0 && dst == null))
            {
                return ResultDirtyData;
            }
            if (dst == null ? player.GetTeamCards().Count <= 1 : !player.IsOutOfTeam(dst))
            {
                return ResultInvalid;
            }
            if (src != null)
            {
                src.BattleTeamSlotIndex = -1;
            }
            if (dst != null)
            {
                dst.BattleTeamSlotIndex = index;
            }
            return ResultOk;
        }

        /// <summary>
        /// The same for the accompany card of a team slot, once UnlockAccompanyLevel allows.
        /// </summary>
        private static int ChangeAccompanyCard(Player player, ServerData data, int index, ulong srcId, ulong dstId)
        {
            ConfBattleTeamSlotUnlock unlock = Row<ConfBattleTeamSlotUnlock>(data, "BattleTeamSlotUnlock.json", index);
            if (unlock == null || unlock.UnlockAccompanyLevel > player.Level || player.GetTeamCard(index) == null)
            {
                return ResultInvalid;
            }
            ProBattleTeamSlotInfo slot = player.GetSlot(index);
            ProCardInfo dst = dstId == 0 ? null : player.FindCard(dstId);
            if (slot.AccompanyCardInstanceId != srcId || (dstId != 0 && dst == null))
            {
                return ResultDirtyData;
            }
            if (dst != null && !player.IsOutOfTeam(dst))
            {
                return ResultInvalid;
            }
            slot.AccompanyCardInstanceId = dstId;
            return ResultOk;
        }

        /// <summary>
        /// The team's cards, each once, go to unlocked slots, each once, with what their slots held.
        /// </summary>
        private static int ChangeFormation(Player player, ServerData data, BattleTeamChangeFormationReq req)
        {
            List<ProCardInfo> cards = req.CardInstanceIdList.Select(player.FindCard).ToList();
            if (cards.Contains(null) || cards.Distinct().Count() != cards.Count
                || !player.GetTeamCards().All(cards.Contains) || cards.Any(card => card.BattleTeamSlotIndex < 0))
            {
                return ResultDirtyData;
            }
            Dictionary<int, ConfBattleTeamSlotUnlock> unlocks = data.LoadTable<int, ConfBattleTeamSlotUnlock>("BattleTeamSlotUnlock.json");
            if (req.CardIndexList.Count != cards.Count || req.GridList.Count != cards.Count || req.CardIndexList.Distinct().Count() != cards.Count
                || req.CardIndexList.Any(index => !unlocks.ContainsKey((int)index) || unlocks[(int)index].UnlockPlayerLevel > player.Level))
            {
                return ResultInvalid;
            }
            List<ProBattleTeamSlotInfo> slots = cards.ConvertAll(card => player.GetSlot(card.BattleTeamSlotIndex));
            foreach (ProCardInfo card in cards)
            {
                player.TeamSlots[card.BattleTeamSlotIndex] = Player.NewSlot(card.BattleTeamSlotIndex);
            }
            for (int i = 0; i < cards.Count; i++)
            {
                int index = (int)req.CardIndexList[i];
                player.GetSlot(index);
                slots[i].SlotIndex = index;
                slots[i].GridIndex = req.GridList[i];
                player.TeamSlots[index] = slots[i];
                cards[i].BattleTeamSlotIndex = index;
            }
            return ResultOk;
        }

        #endregion

        private static T Row<T>(ServerData data, string fileName, int id) where T : class
        {
            T row;
            return data.LoadTable<int, T>(fileName).TryGetValue(id, out row) ? row : null;
        }
    }
}
