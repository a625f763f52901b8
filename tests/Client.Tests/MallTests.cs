/*
 * Tests the mall's purchase flow, the card soul shop and the item popups against the LoginTests
 * server. The constructor starts the server and hands it Hero, which a test may change before
 * LogIn takes the client to the main scene; as the server holds the same object, assertions on
 * Hero see server-side results. OpenMall loads a list over the network before starting the list
 * screen, and Screen waits for a layer before returning its controller. Dispose fails the test if
 * the engine loop recorded any exception during it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The mall's item and gift lists, the card soul shop and the item popups after a login (LoginTests'
    /// server and client), for a player past the new-player guide. Nothing in this version opens the
    /// lists or the shop, so the tests start them as their openers would.
    /// </summary>
    public class MallTests : IDisposable
    {
        private readonly LoginTests _login = new LoginTests();
        /// <summary>
        /// The same object the server serves, so changes made before LogIn reach the login data and
        /// purchases show up on it.
        /// </summary>
        private readonly Player Hero;

        public MallTests()
        {
            this._login.StartServer("1.0.0");
            this.Hero = this._login._server.Player = Player.Create("hero", this._login._server.Data);
            this.Hero.UserGuideStep = 1;
        }

        public void Dispose()
        {
            this._login.Dispose();
            // Checked after disposal, so an exception thrown inside the engine loop fails the test
            // even when all its asserts passed.
            Assert.Empty(EngineLoop.Exceptions);
        }

        private PlayerContext LogIn()
        {
            LoginTests.Click(this._login.StartClient("hero").EnterGameButton);
            LoginTests.RunUntil(() => MainSceneTests.Shown("MainSceneUI"));
            return GameClient.instance.playerContext;
        }

        /// <summary>
        /// The mall lists as their opener (the mall, not in this version) would start them.
        /// </summary>
        private static MallItemGiftUIController OpenMall(MallItemType type, string mode)
        {
            // The list request has to succeed before the screen is started with the requested
            // mode.
            Assert.True(CardsTests.Run(new MallItemListReqNetTask(type)).isSuccess);
            UITaskManager.Instance.StartUITask<MallItemGiftListUITask>("MallItemGiftListUITask", task => task.SetupForStart(mode));
            MallItemGiftUIController ui = Screen<MallItemGiftUIController>("MallItemGiftUI");
            // Waits until the controller has taken up the mode, so callers read that tab's rows.
            LoginTests.RunUntil(() => ui.Mode == mode);
            return ui;
        }

        private static T Screen<T>(string layerName) where T : Component
        {
            LoginTests.RunUntil(() => MainSceneTests.Shown(layerName));
            return LoginTests.Root(layerName).GetComponentInChildren<T>(true);
        }

        private static List<MallListItemUIController> Rows(AnyItemListPrefabUIController list)
        {
            // Without the inactive flag only active rows come back, in hierarchy order, so index 0
            // is the first visible row.
            return list.ItemGrid.GetComponentsInChildren<MallListItemUIController>().ToList();
        }

        private static List<string> Labels<T>(Component root, Func<T, UILabel> label) where T : Component
        {
            return root.GetComponentsInChildren<T>().Select(item => label(item).text).ToList();
        }

        private static void Click(Component control)
        {
            UICamera.Notify(control.gameObject, "OnClick", null);
        }

        [Fact]
        public void APickedQuantityIsBoughtOnceWithinTheDaysCapAndTooLittleGoldOpensTheLackOfMoneyBox()
        {
            Hero.GoldMoney = 70;
            PlayerContext playerContext = LogIn();
            MallItemGiftUIController ui = OpenMall(MallItemType.ITEM, "Item");
            Assert.Equal("70", ui.GoldMoneyLabel.text);
            Assert.Equal(new[] { "体力药水", "废石" }, Labels<MallListItemUIController>(ui.anyItemListPrefabUIController.ItemGrid, row => row.NameLabel));
            Click(ui.GiftButton);
            LoginTests.RunUntil(() => ui.Mode == "Gift");
            Assert.Equal(new[] { "侠客礼包" }, Labels<MallListItemUIController>(ui.anyItemListPrefabUIController.ItemGrid, row => row.NameLabel));
            Click(ui.ItemButton);
            LoginTests.RunUntil(() => ui.Mode == "Item");

            SelectMultiItemUIController picker = LoginTests.Root("SelectItemNumPrefab").GetComponentInChildren<SelectMultiItemUIController>(true);
            // The picker is cancelled once and must still reopen for the same row.
            Click(Rows(ui.anyItemListPrefabUIController)[0].BuyButton);
            Click(picker.CancelButton);
            Click(Rows(ui.anyItemListPrefabUIController)[0].BuyButton);
            for (int i = 0; i < 5; i++)
            {
                Click(picker.AddButton);
            }
            // Five adds reach 5, the day's cap for this item, and raise the TotalPurchaseOut tip.
            Assert.Equal("5", picker.NumberValueLabel.text);
            LoginTests.RunUntil(() => MainSceneTests.Tip() == LoginTests.Text("TotalPurchaseOut"));
            for (int i = 0; i < 3; i++)
            {
                Click(picker.SubButton);
            }
            // Three subtracts leave 2; at 10 gold each the total is 20, and 0/5 is what was bought
            // today against the cap.
            Assert.Equal(new[] { "0/5", "2", "20" }, new[] { picker.ReleaseTimesValueLabel.text, picker.NumberValueLabel.text, picker.TotalCostGoldValueLabel.text });
            Click(picker.ConfirmButton);
            LoginTests.RunUntil(() => MainSceneTests.Tip() == LoginTests.Text("MallItemGiftBuySucceed") && ui.GoldMoneyLabel.text == "50");
            // 70 - 20 leaves 50 gold; the server records 2 bought today for mall item 1, and the
            // client's list shows the same count.
            Assert.Equal(new object[] { 50, 5u, 2 }, new object[] { Hero.GoldMoney, playerContext.GetItemCountById(1), Hero.MallTodayBuyCounts[1] });
            Assert.Equal(2, playerContext.MallItemList[0].TodayBuyCount);

            // The second row's picked amount costs more than the 50 gold left, so the lack of
            // money box opens and the server records nothing for mall item 2.
            Click(Rows(ui.anyItemListPrefabUIController)[1].BuyButton);
            Click(picker.AddButton);
            Click(picker.AddButton);
            Click(picker.ConfirmButton);
            LoginTests.RunUntil(() => MainSceneTests.Shown("LackMoneyMsgBoxUI"));
            Assert.False(Hero.MallTotalBuyCounts.ContainsKey(2));
            // Direct requests show the server's checks for mall item 2: 4 is over its limit, 3 is
            // within it but costs more than 50, and 2 succeeds, leaving 10 gold (20 each) and 20
            // of item 3.
            Assert.Equal(MallHandlers.ResultLimit, CardsTests.Run(new MallItemBuyReqNetTask { MallItemID = 2, PurchaseCount = 4 }).Result);
            Assert.Equal(MallHandlers.ResultGoldMoneyLack, CardsTests.Run(new MallItemBuyReqNetTask { MallItemID = 2, PurchaseCount = 3 }).Result);
            Assert.True(CardsTests.Run(new MallItemBuyReqNetTask { MallItemID = 2, PurchaseCount = 2 }).isSuccess);
            Assert.Equal(new object[] { 10, 20u }, new object[] { Hero.GoldMoney, Hero.GetItemCount(3) });
        }

        [Fact]
        public void TheCardSoulShopListsItsGoodsTheCardSoulAndTheFreeRefresh()
        {
            // With 30 card soul, the shop shows that total, one free refresh and two goods priced
            // 20 and 50.
            Hero.CardSoul = 30;
            LogIn();
            UITaskManager.Instance.StartUITask<ShopListUITask>("ShopListUITask");
            ShopListUIController ui = Screen<ShopListUIController>("ShopListUI");
            LoginTests.RunUntil(() => ui.TotalCardSoulLabel.text == "30");
            Assert.True(ui.CardSoulShopPart.activeSelf);
            Assert.Equal("1", ui.FreeRefreshCountLabel.text);
            Assert.Equal(new[] { "体力药水", "神木腰牌" }, Labels<MallListItemUIController>(ui.anyItemListPrefabUIController.ItemGrid, row => row.NameLabel));
            Assert.Equal(new[] { "20", "50" }, Labels<MallListItemUIController>(ui.anyItemListPrefabUIController.ItemGrid, row => row.PriceLabel));
        }

        [Fact]
        public void TheMallsIconsPreviewAGiftAndShowAnItemWhoseDropSearchListsItsLevels()
        {
            LogIn();
            MallItemGiftUIController ui = OpenMall(MallItemType.GIFT, "Gift");
            // A gift's icon opens its preview, listing 500 game money and one item.
            Click(Rows(ui.anyItemListPrefabUIController)[0].IconSprite);
            GiftPreviewUIController preview = Screen<GiftPreviewUIController>("GiftPreviewUI");
            Assert.Equal(new[] { LoginTests.Text("GameMoney"), "体力药水" }, Labels<GetItemUIItemController>(preview, item => item.NameLabel));
            Assert.Equal(new[] { "500", "1" }, Labels<GetItemUIItemController>(preview, item => item.NumLabel));
            Click(preview.CloseButton);
            Assert.False(MainSceneTests.Shown("GiftPreviewUI"));

            Click(ui.ItemButton);
            LoginTests.RunUntil(() => ui.Mode == "Item");
            Click(Rows(ui.anyItemListPrefabUIController)[0].IconSprite);
            ItemInfoUIController info = Screen<ItemInfoUIController>("ItemInfoUI");
            Assert.Equal(new[] { "体力药水", "1", "恢复体力" }, new[] { info.NameLabel.text, info.CountLabel.text, info.DescLabel.text });
            // Opened from the mall row, the info screen keeps its find button hidden.
            Assert.False(info.FindButton.gameObject.activeSelf);
            Click(info.CloseButton);

            // Started directly with a count of 3 and a caller task name, the screen shows that
            // count and its find button lists the four levels that drop the item.
            UITaskManager.Instance.StartUITask<ItemInfoUITask>("ItemInfoUITask", task => task.SetupForStart(LogicDataHelper.ConfigDataLoader.GetItemInfo(1), 3, "ItemListUITask"));
            LoginTests.RunUntil(() => info.CountLabel.text == "3");
            Assert.Equal(new[] { "体力药水", "3", "恢复体力" }, new[] { info.NameLabel.text, info.CountLabel.text, info.DescLabel.text });
            Click(info.FindButton);
            InfoListUIController drops = Screen<InfoListUIController>("LookForDropUI");
            Assert.Equal(new[] { "第一章 山道 山脚", "第一章 山道 山腰", "第一章 山道 山顶", "第二章 古寺 古寺" }, Labels<UILabel>(drops.InfoGrid, label => label));

            Click(drops.CloseButton);
            Click(info.CloseButton);
            // A drop entry of type Item with id 1 names the same item, so its drop search also
            // lists four levels.
            UITaskManager.Instance.StartUITask<ItemInfoUITask>("ItemInfoUITask", task => task.SetupForStart(new ProDropItemInfo { Type = (int)ItemType.Item, Id = 1 }, 2));
            LoginTests.RunUntil(() => info.CountLabel.text == "2");
            Click(info.FindButton);
            drops = Screen<InfoListUIController>("LookForDropUI");
            Assert.Equal(4, Labels<UILabel>(drops.InfoGrid, label => label).Count);
        }

        [Fact]
        public void TheAdventuresHonourButtonListsItsBuffsInTheInfoList()
        {
            // The two buffs are added to the server's adventure before login, so the adventure
            // info the client requests carries them.
            AdventureHandlers.GetAdventure(this._login._server).HonourBufList.AddRange(new[] { 1, 2 });
            LogIn();
            Assert.True(CardsTests.Run(new AdventrueInfoReqNetTask()).isSuccess);
            UITaskManager.Instance.StartUITask<AdventureUITask>(typeof(AdventureUITask).Name, task => task.SetupForStart(null));
            Click(Screen<AdventureUIController>("AdventureUIPrefab").CommonRoot.transform.Find("InquireHonourButton"));
            InfoListUIController infoList = Screen<InfoListUIController>("InfoListUIPrefab");
            // Each honour buff gives one line in the info list, in the order added.
            Assert.Equal(new[] { "铁壁", "锐锋" }, Labels<UILabel>(infoList.InfoGrid, label => label));
        }
    }
}
