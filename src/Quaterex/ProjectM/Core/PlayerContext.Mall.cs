using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// The Mall area: the mall's item and gift lists as the server last sent them, and buying.
    /// </summary>
    public partial class PlayerContext
    {
        private void RegisterMallHandlers()
        {
            Register<MallItemListAck>(OnMallItemListAck);
            Register<MallItemPurchaseAck>(OnMallItemPurchaseAck);
        }

        public event Action<MallItemListAck> EventOnMallItemListAck;
        public event Action<MallItemPurchaseAck> EventOnMallItemBuyAck;

        /// <summary>
        /// The mall's MallItemType.ITEM entries; empty until asked for.
        /// </summary>
        public List<ClientMallItemInfo> MallItemList { get; private set; } = new List<ClientMallItemInfo>();

        /// <summary>
        /// The mall's MallItemType.GIFT entries; empty until asked for.
        /// </summary>
        public List<ClientMallItemInfo> MallGiftList { get; private set; } = new List<ClientMallItemInfo>();

        public void OnMallItemListReq(MallItemType type)
        {
            Send(new MallItemListReq { Type = (int)type });
        }

        public void OnMallItemPurchaseReq(int mallItemId, int purchaseCount)
        {
            Send(new MallItemPurchaseReq { MallItemID = mallItemId, PurchaseCount = purchaseCount });
        }

        /// <summary>
        /// The item as a stack of none, for an item the player does not have.
        /// </summary>
        public ClientItemInfo GetItemInfoByIdNotInContext(int itemId)
        {
            return new ClientItemInfo(new ProItemInfo { ItemId = itemId });
        }

        private void OnMallItemListAck(MallItemListAck ack)
        {
            if (ack.Result == 0)
            {
                List<ClientMallItemInfo> list = ack.ItemList.ConvertAll(pro => new ClientMallItemInfo(pro));
                if (ack.Type == (int)MallItemType.GIFT)
                {
                    MallGiftList = list;
                }
                else if (ack.Type == (int)MallItemType.VIPSpecialGift)
                {
                    VIPGiftList = list;
                }
                else
                {
                    MallItemList = list;
                }
            }
            Raise(EventOnMallItemListAck, ack);
        }

        /// <summary>
        /// A bought entry takes its new counts in its list.
        /// </summary>
        private void OnMallItemPurchaseAck(MallItemPurchaseAck ack)
        {
            if (ack.Result == 0 && ack.MallItem != null)
            {
                foreach (List<ClientMallItemInfo> list in new List<ClientMallItemInfo>[] { MallItemList, MallGiftList, VIPGiftList })
                {
                    int index = list.FindIndex(info => info.MallItemID == ack.MallItem.MallItemId);
                    if (index >= 0)
                    {
                        list[index] = new ClientMallItemInfo(ack.MallItem);
                    }
                }
            }
            Raise(EventOnMallItemBuyAck, ack);
        }
    }
}
