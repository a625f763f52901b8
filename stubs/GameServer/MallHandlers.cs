// Stand-in for the game server: the mall's lists (from MallItem.json) and purchases, checked against the player's gold and the entry's caps.
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    /// <summary>
    /// A row of MallItem.json: ItemNum of the item for GoldPrice gold; a player buys it at most
    /// TodayBuyCountMax times a day and TotalBuyCountMax times in all (its stock), 0 being no cap.
    /// The client's ConfMallItem reads only the ID.
    /// </summary>
    public class MallItemRow
    {
        public int ID;
        public MallItemType Type;
        public ItemType ItemType;
        public int ItemId;
        public int ItemNum;
        public int GoldPrice;
        public int TodayBuyCountMax;
        public int TotalBuyCountMax;
    }

    public static class MallHandlers
    {
        public const int ResultOk = 0;

        /// <summary>
        /// No such entry, or a count below one.
        /// </summary>
        public const int ResultInvalid = -1;

        /// <summary>
        /// More than today's cap or the stock left.
        /// </summary>
        public const int ResultLimit = -2;
        public const int ResultGoldMoneyLack = -3;

        public static void Register(Server server)
        {
            server.Handle<MallItemListReq>(OnMallItemListReq);
            server.Handle<MallItemPurchaseReq>(OnMallItemPurchaseReq);
        }

        private static void OnMallItemListReq(Session session, MallItemListReq req)
        {
            Player player = session.Server.Player;
            MallItemListAck ack = new MallItemListAck { Type = req.Type };
            foreach (MallItemRow row in Rows(session.Server.Data).Values.Where(r => (int)r.Type == req.Type))
            {
                ack.ItemList.Add(MakeInfo(player, row));
            }
            session.Send(ack);
        }

        /// <summary>
        /// On success the player's purses, items and cards go out before the ack.
        /// </summary>
        private static void OnMallItemPurchaseReq(Session session, MallItemPurchaseReq req)
        {
            Player player = session.Server.Player;
            MallItemRow row;
            Rows(session.Server.Data).TryGetValue(req.MallItemID, out row);
            MallItemPurchaseAck ack = new MallItemPurchaseAck { Result = Purchase(player, row, req.PurchaseCount) };
            if (ack.Result == ResultOk)
            {
                ack.MallItem = MakeInfo(player, row);
                session.Send(player.ToInfoNtf());
                session.Send(player.ToCardListNtf());
                session.Send(player.ToItemListNtf());
                session.Send(player.ToCardsStateNtf());
            }
            session.Send(ack);
        }

        private static int Purchase(Player player, MallItemRow row, int count)
        {
            if (row == null || count < 1)
            {
                return ResultInvalid;
            }
            int today = Count(player, player.MallTodayBuyCounts, row.ID);
            int total = Count(player, player.MallTotalBuyCounts, row.ID);
            if ((row.TodayBuyCountMax != 0 && today + count > row.TodayBuyCountMax) || (row.TotalBuyCountMax != 0 && total + count > row.TotalBuyCountMax))
            {
                return ResultLimit;
            }
            if ((long)row.GoldPrice * count > player.GoldMoney)
            {
                return ResultGoldMoneyLack;
            }
            player.GoldMoney -= row.GoldPrice * count;
            player.MallTodayBuyCounts[row.ID] = today + count;
            player.MallTotalBuyCounts[row.ID] = total + count;
            player.AddItem(row.ItemType, row.ItemId, row.ItemNum * count);
            return ResultOk;
        }

        private static ProMallItemInfo MakeInfo(Player player, MallItemRow row)
        {
            return new ProMallItemInfo
            {
                MallItemId = row.ID, ItemType = (int)row.ItemType, ItemId = row.ItemId, ItemCount = row.ItemNum, GoldPrice = row.GoldPrice,
                TodayBuyCount = Count(player, player.MallTodayBuyCounts, row.ID), TodayBuyCountMax = row.TodayBuyCountMax,
                TotalBuyCount = Count(player, player.MallTotalBuyCounts, row.ID), TotalBuyCountMax = row.TotalBuyCountMax,
            };
        }

        /// <summary>
        /// The player's purchases of the entry; today's start again on a new day.
        /// </summary>
        private static int Count(Player player, Dictionary<int, int> counts, int mallItemId)
        {
            if (player.MallBuyDay != DateTime.Today)
            {
                player.MallBuyDay = DateTime.Today;
                player.MallTodayBuyCounts.Clear();
            }
            int count;
            counts.TryGetValue(mallItemId, out count);
            return count;
        }

        private static Dictionary<int, MallItemRow> Rows(ServerData data)
        {
            return data.LoadTable<int, MallItemRow>("MallItem.json");
        }
    }
}
