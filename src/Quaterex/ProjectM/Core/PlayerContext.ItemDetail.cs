using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// What a screen shows for a dropped or offered thing: its icon (the key of its SpriteInfo)
    /// and its name.
    /// </summary>
    public partial class PlayerContext
    {
        /// <summary>
        /// An item gives its table icon and name; money and points give "Icon_" + their type and
        /// the string table's text for the type. False (and nulls) for kinds not shown this way.
        /// isFragment tells a fragment kind.
        /// </summary>
        public static bool GetDetailFromItemIdAndType(ItemType type, int id, out string icon, out string name, ref bool isFragment)
        {
            icon = null;
            name = null;
            isFragment = type == ItemType.CardFragment || type == ItemType.EquipFragment || type == ItemType.KongfuFragment;
            switch (type)
            {
                case ItemType.Item:
                    ConfItem item = LogicDataHelper.ConfigDataLoader.GetItemInfo(id);
                    if (item == null)
                    {
                        return false;
                    }
                    icon = item.Icon;
                    name = item.Name;
                    return true;
                case ItemType.GameMoney:
                case ItemType.GoldMoney:
                case ItemType.LegacyPoint:
                    icon = "Icon_" + type;
                    name = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(type.ToString(), type.ToString()).Value;
                    return true;
                default:
                    return false;
            }
        }

        public static bool GetDetailFromDropItemInfo(ProDropItemInfo dropItem, out string icon, out string name, ref bool isFragment)
        {
            return GetDetailFromItemIdAndType((ItemType)dropItem.Type, dropItem.Id, out icon, out name, ref isFragment);
        }

        /// <summary>
        /// As above, with an item's description (null for other kinds); isCard tells a card.
        /// </summary>
        public static bool GetDetailFromDropItemInfo(ProDropItemInfo dropItem, out string icon, out string name, out string desc, ref bool isCard)
        {
            bool isFragment = false;
            isCard = (ItemType)dropItem.Type == ItemType.Card;
            ConfItem item = (ItemType)dropItem.Type == ItemType.Item ? LogicDataHelper.ConfigDataLoader.GetItemInfo(dropItem.Id) : null;
            desc = item != null ? item.DetailDesc : null;
            return GetDetailFromDropItemInfo(dropItem, out icon, out name, ref isFragment);
        }
    }
}
