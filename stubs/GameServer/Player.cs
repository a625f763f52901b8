// Stand-in for the game server: the one player's state, made from the design tables.
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>
        /// ConfInitCard.Location of a card that starts in the battle team, at its SlotIndex.
        /// </summary>
        public const int InitCardLocationBattleTeam = 1;

        public string Name;
        public int Level;
        public int Exp;
        public int GameMoney;
        public int GoldMoney;
        public int Strength;
        public int StrengthMax;
        public int Energy;
        public int EnergyMax;
        public int VIPLevel;
        public int UserGuideStep;
        public readonly List<ProCardInfo> Cards = new List<ProCardInfo>();
        public readonly Dictionary<int, uint> Items = new Dictionary<int, uint>();

        /// <summary>
        /// Made at first use (PveHandlers.GetState).
        /// </summary>
        public PveHandlers.PveState PveState;

        /// <summary>
        /// A new player: level 1, full strength and energy, the starting cards (InitCard.json) and
        /// the starting money and items (InitItem.json).
        /// </summary>
        public static Player Create(string name, ServerData data)
        {
            Player player = new Player();
            player.Name = name;
            player.Level = 1;
            player.StrengthMax = player.Strength = data.GetConst(ConfigableConstId.PlayerStrengthMax);
            player.EnergyMax = player.Energy = data.GetConst(ConfigableConstId.PlayerEnergyMax);
            foreach (ConfInitCard initCard in data.LoadTable<int, ConfInitCard>("InitCard.json").Values)
            {
                player.Cards.Add(new ProCardInfo
                {
                    InstanceId = (ulong)(player.Cards.Count + 1),
                    CardId = initCard.CardId,
                    Level = 1,
                    BattleTeamSlotIndex = initCard.Location == InitCardLocationBattleTeam ? initCard.SlotIndex : -1,
                });
            }
            foreach (ConfInitItem initItem in data.LoadTable<int, ConfInitItem>("InitItem.json").Values)
            {
                player.AddItem(initItem.ItemType, initItem.ItemId, initItem.ItemNum);
            }
            return player;
        }

        /// <summary>
        /// Money goes to the purses, items to the bag, the Cards area's kinds to AddCardsAreaItem.
        /// </summary>
        public void AddItem(ItemType type, int id, int count)
        {
            switch (type)
            {
                case ItemType.GameMoney:
                    GameMoney += count;
                    break;
                case ItemType.GoldMoney:
                    GoldMoney += count;
                    break;
                case ItemType.Item:
                    uint owned;
                    Items.TryGetValue(id, out owned);
                    Items[id] = owned + (uint)count;
                    break;
                default:
                    AddCardsAreaItem(type, id, count);
                    break;
            }
        }

        public PlayerInfoNtf ToInfoNtf()
        {
            return new PlayerInfoNtf
            {
                Name = Name, Level = Level, Exp = Exp, GameMoney = GameMoney, GoldMoney = GoldMoney,
                Strength = Strength, StrengthMax = StrengthMax, Energy = Energy, EnergyMax = EnergyMax,
                VIPLevel = VIPLevel, UserGuideStep = UserGuideStep,
            };
        }

        public PlayerCardListNtf ToCardListNtf()
        {
            PlayerCardListNtf ntf = new PlayerCardListNtf();
            ntf.CardList.AddRange(Cards);
            return ntf;
        }

        public PlayerItemListNtf ToItemListNtf()
        {
            PlayerItemListNtf ntf = new PlayerItemListNtf();
            foreach (KeyValuePair<int, uint> item in Items)
            {
                ntf.ItemList.Add(new ProItemInfo { ItemId = item.Key, Count = item.Value });
            }
            return ntf;
        }
    }
}
