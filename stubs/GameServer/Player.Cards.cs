// Stand-in for the game server: the player's state of the Cards area (kongfu, equipment, battle team slots, fragments, card soul).
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>
        /// Equipment places of a card, one per EquipSubType (place = SubType - 1).
        /// </summary>
        public const int EquipPlaceCount = 3;

        /// <summary>
        /// Kongfu places of a card, one per KongfuSubType (place = SubType - 1).
        /// </summary>
        public const int KongfuPlaceCount = 4;

        public int CardSoul;
        public bool CardSelectOneInThreeFlag;
        public DateTime AvoidBattleEndTime;
        public DateTime CardSoulShopLastFreeRefreshTime;
        public readonly Dictionary<int, int> CardFragments = new Dictionary<int, int>();
        public readonly List<ProKongfuInfo> Kongfus = new List<ProKongfuInfo>();
        public readonly List<ProEquipInfo> Equips = new List<ProEquipInfo>();

        /// <summary>
        /// By slot index; what the slot's card and accompany card wear stays with the slot.
        /// </summary>
        public readonly List<ProBattleTeamSlotInfo> TeamSlots = new List<ProBattleTeamSlotInfo>();

        private ulong _lastInstanceId;

        /// <summary>
        /// Cards, fragments, card soul, equipment and kongfu; Player.AddItem hands these kinds here.
        /// </summary>
        public void AddCardsAreaItem(ItemType type, int id, int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (type == ItemType.Card)
                {
                    AddCard(id);
                }
                else if (type == ItemType.Equip)
                {
                    Equips.Add(new ProEquipInfo { InstanceId = NewInstanceId(), EquipId = id });
                }
                else if (type == ItemType.Kongfu)
                {
                    Kongfus.Add(new ProKongfuInfo { InstanceId = NewInstanceId(), KongfuId = id });
                }
            }
            if (type == ItemType.CardFragment)
            {
                int owned;
                CardFragments.TryGetValue(id, out owned);
                CardFragments[id] = owned + count;
            }
            else if (type == ItemType.CardSoul)
            {
                CardSoul += count;
            }
        }

        public ProCardInfo AddCard(int cardId)
        {
            ProCardInfo card = new ProCardInfo { InstanceId = NewInstanceId(), CardId = cardId, Level = 1, BattleTeamSlotIndex = -1 };
            Cards.Add(card);
            return card;
        }

        /// <summary>
        /// False when the player has fewer.
        /// </summary>
        public bool SpendItem(int itemId, uint count)
        {
            uint owned;
            if (!Items.TryGetValue(itemId, out owned) || owned < count)
            {
                return false;
            }
            if (owned == count)
            {
                Items.Remove(itemId);
            }
            else
            {
                Items[itemId] = owned - count;
            }
            return true;
        }

        public ProCardInfo FindCard(ulong instanceId)
        {
            return Cards.Find(card => card.InstanceId == instanceId);
        }

        /// <summary>
        /// The battle team's cards, by slot index.
        /// </summary>
        public List<ProCardInfo> GetTeamCards()
        {
            return Cards.Where(card => card.BattleTeamSlotIndex >= 0).OrderBy(card => card.BattleTeamSlotIndex).ToList();
        }

        public ProCardInfo GetTeamCard(int slotIndex)
        {
            return Cards.Find(card => card.BattleTeamSlotIndex == slotIndex);
        }

        /// <summary>
        /// Neither locked, nor in the team, nor an accompany card: it may be sold or spent.
        /// </summary>
        public bool IsCardFree(ProCardInfo card)
        {
            return !card.IsLocked && IsOutOfTeam(card);
        }

        /// <summary>
        /// Neither in the team nor an accompany card.
        /// </summary>
        public bool IsOutOfTeam(ProCardInfo card)
        {
            return card.BattleTeamSlotIndex < 0 && !TeamSlots.Exists(slot => slot.AccompanyCardInstanceId == card.InstanceId);
        }

        /// <summary>
        /// True when a team card or accompany card wears the equipment or kongfu.
        /// </summary>
        public bool IsWorn(ulong instanceId)
        {
            return TeamSlots.Exists(slot => slot.EquipList.Contains(instanceId) || slot.KongfuList.Contains(instanceId)
                || slot.AccompanyEquipList.Contains(instanceId) || slot.AccompanyKongfuList.Contains(instanceId));
        }

        /// <summary>
        /// The slot, made empty on first use.
        /// </summary>
        public ProBattleTeamSlotInfo GetSlot(int slotIndex)
        {
            while (TeamSlots.Count <= slotIndex)
            {
                TeamSlots.Add(NewSlot(TeamSlots.Count));
            }
            return TeamSlots[slotIndex];
        }

        public static ProBattleTeamSlotInfo NewSlot(int slotIndex)
        {
            ProBattleTeamSlotInfo slot = new ProBattleTeamSlotInfo { SlotIndex = slotIndex };
            slot.EquipList.AddRange(new ulong[EquipPlaceCount]);
            slot.AccompanyEquipList.AddRange(new ulong[EquipPlaceCount]);
            slot.KongfuList.AddRange(new ulong[KongfuPlaceCount]);
            slot.AccompanyKongfuList.AddRange(new ulong[KongfuPlaceCount]);
            return slot;
        }

        public PlayerCardsStateNtf ToCardsStateNtf()
        {
            PlayerCardsStateNtf ntf = new PlayerCardsStateNtf { CardSelectOneInThreeFlag = CardSelectOneInThreeFlag, AvoidBattleEndTime = AvoidBattleEndTime.Ticks };
            ntf.KongfuList.AddRange(Kongfus);
            ntf.EquipList.AddRange(Equips);
            ntf.BattleTeamSlotList.AddRange(TeamSlots);
            return ntf;
        }

        /// <summary>
        /// Never given twice, not even after the instance is gone.
        /// </summary>
        private ulong NewInstanceId()
        {
            foreach (ProCardInfo card in Cards)
            {
                _lastInstanceId = Math.Max(_lastInstanceId, card.InstanceId);
            }
            return ++_lastInstanceId;
        }
    }
}
