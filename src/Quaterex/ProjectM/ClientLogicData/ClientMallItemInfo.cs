using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.ClientLogicData
{
    /// <summary>
    /// A mall entry as the server sent it, with the icon, name and description of what it sells.
    /// A cap of 0 is no cap.
    /// </summary>
    public class ClientMallItemInfo
    {
        public ClientMallItemInfo(ProMallItemInfo proInfo)
        {
            this.MallItemID = proInfo.MallItemId;
            this.ItemType = (ItemType)proInfo.ItemType;
            this.ItemID = proInfo.ItemId;
            this.ItemCount = proInfo.ItemCount;
            this.CurrentGoldPrice = proInfo.GoldPrice;
            this.TodayBuyCount = proInfo.TodayBuyCount;
            this.TodayBuyCountMax = proInfo.TodayBuyCountMax;
            this.TotalBuyCount = proInfo.TotalBuyCount;
            this.TotalBuyCountMax = proInfo.TotalBuyCountMax;
            string icon;
            string name;
            bool isFragment = false;
            PlayerContext.GetDetailFromItemIdAndType(this.ItemType, this.ItemID, out icon, out name, ref isFragment);
            this.IconRes = icon ?? string.Empty;
            this.Name = name;
            ConfItem item = this.ItemType == ItemType.Item ? LogicDataHelper.ConfigDataLoader.GetItemInfo(this.ItemID) : null;
            this.DetailDesc = item != null ? item.DetailDesc : null;
        }

        public int MallItemID { get; private set; }
        public ItemType ItemType { get; private set; }
        public int ItemID { get; private set; }
        public int ItemCount { get; private set; }
        public int CurrentGoldPrice { get; private set; }
        public int TodayBuyCount { get; private set; }
        public int TodayBuyCountMax { get; private set; }
        public int TotalBuyCount { get; private set; }
        public int TotalBuyCountMax { get; private set; }
        public string IconRes { get; private set; }
        public string Name { get; private set; }
        public string DetailDesc { get; private set; }
    }

    public static class SortComparisons
    {
        /// <summary>
        /// The mall's order: by MallItemID.
        /// </summary>
        public static int MallItemComparisons(ClientMallItemInfo a, ClientMallItemInfo b)
        {
            return a.MallItemID.CompareTo(b.MallItemID);
        }
    }
}
