/*
 * Tests the VIP privilege pages reached from the player info screen. Each of levels 0 to 2 shows
 * its config text, recharge need and gift box icons, and the boxes can be bought with gold until
 * it runs out. OpenPrivilegePage enters the main scene and waits until all three pages exist, and
 * Page looks one up by level. Texts are compared against the client config loader's VIP privilege
 * entries.
 */
using System;
using System.Linq;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.LogicData;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The VIP page, from the main scene's player info (MainSceneTests' login and helpers).
    /// </summary>
    public class VipTests : IDisposable
    {
        private readonly MainSceneTests _main = new MainSceneTests();

        public void Dispose()
        {
            _main.Dispose();
        }

        private void OpenPrivilegePage()
        {
            _main.EnterMainScene();
            MainSceneTests.Click(_main._ui.PlayerInfoUIButton.gameObject);
            MainSceneTests.Click(MainSceneTests.Child("PlayerInfoUI", "PrivilegeButton"));
            // The pages are the children VipPrivilege0-2, made once the gift boxes are fetched.
            LoginTests.RunUntil(() => MainSceneTests.Shown("RechargeUI") && LoginTests.Root("RechargeUI").GetComponentsInChildren<Transform>(true).Any(t => t.name == "VipPrivilege2"));
        }

        private static VipPrivilegeUIController Page(int level)
        {
            // Pages are found by the name VipPrivilege plus the level, so only levels 0, 1 and 2
            // exist once OpenPrivilegePage returns.
            return MainSceneTests.Child("RechargeUI", "VipPrivilege" + level).GetComponent<VipPrivilegeUIController>();
        }

        [Fact]
        public void ThePrivilegePageShowsEachLevelsPrivilegesAndGiftBox()
        {
            OpenPrivilegePage();

            // The client config loader gives each level's description and recharge number, which
            // the labels must match.
            ClientConfigDataLoader loader = (ClientConfigDataLoader)LogicDataHelper.ConfigDataLoader;
            foreach (int level in new[] { 0, 1, 2 })
            {
                VipPrivilegeUIController page = Page(level);
                Assert.Equal(level.ToString(), page.VipValueLabel.text);
                Assert.Equal(loader.GetVIPPrivilege(level).Des, page.VipPrivilegeInfoLabel.text);
                Assert.Equal(loader.GetVIPPrivilege(level).LevelUpRechargeNum.ToString(), page.GoldValueLabel.text);
                // Gift box item ids start at 3111 for level 0, so level 2 shows item_3113; the
                // other three icons are the same on every page.
                Assert.Equal("item_" + (3111 + level), page.ItemSprite1.spriteName);
                Assert.Equal(new[] { "Icon_GameMoney", "Icon_GoldMoney", "Icon_LegacyPoint" }, new[] { page.ItemSprite2, page.ItemSprite3, page.ItemSprite4 }.Select(sprite => sprite.spriteName));
                Assert.True(page.BuyButton.gameObject.activeSelf);
            }
            VipPrivilegeUIController first = Page(0);
            // Level 0's box sells at 10 against an original price of 30.
            Assert.Equal(new[] { "10", "30" }, new[] { first.CurrentPriceValueLabel.text, first.OriginalPriceValueLabel.text });
        }

        [Fact]
        public void AGiftBoxIsBoughtWhileTheGoldLastsAndItsPicturePreviewsItsContents()
        {
            OpenPrivilegePage();
            GameServer.Player player = _main._login._server.Player;
            // From 100 gold the level 0 box takes 10, leaving 90, the level 1 box takes 50,
            // leaving 40, and the level 2 box costs more than 40.
            Assert.Equal(100, player.GoldMoney);
            MainSceneTests.Click(Page(0).BuyButton.gameObject);
            LoginTests.RunUntil(() => MainSceneTests.Tip() == LoginTests.Text("MallItemGiftBuySucceed") && Page(0).BuyedButton.gameObject.activeSelf);
            // The main scene's gold label shows the new balance once the buy succeeds.
            Assert.Equal("90", _main._ui.GoldMoneyLabel.text);
            Assert.False(Page(0).BuyButton.gameObject.activeSelf);
            // Nothing checks the player's VIP level: the VIP1 box is bought too, leaving 40.
            MainSceneTests.Click(Page(1).BuyButton.gameObject);
            LoginTests.RunUntil(() => Page(1).BuyedButton.gameObject.activeSelf);
            Assert.Equal("40", _main._ui.GoldMoneyLabel.text);

            MainSceneTests.Click(Page(2).BuyButton.gameObject);
            LoginTests.RunUntil(() => MainSceneTests.Shown("LackMoneyMsgBoxUI"));
            Assert.Equal(40, player.GoldMoney);
            // The refused buy leaves the gold untouched, records no purchase of item 3113, the
            // level 2 box, and keeps its buy button.
            Assert.False(player.MallTotalBuyCounts.ContainsKey(3113));
            Assert.True(Page(2).BuyButton.gameObject.activeSelf);
            MainSceneTests.Click(MainSceneTests.Child("LackMoneyMsgBoxUI", "ButtonClose"));

            // The level 2 box's contents can be previewed from its picture even though it could
            // not be bought.
            MainSceneTests.Click(Page(2).ItemSprite1.gameObject);
            LoginTests.RunUntil(() => MainSceneTests.Shown("GiftPreviewUI"));
            GetItemUIItemController[] items = LoginTests.Root("GiftPreviewUI").GetComponentsInChildren<GetItemUIItemController>();
            Assert.Equal(new[] { "铜钱", "元宝", "传承点" }, items.Select(item => item.NameLabel.text));
            Assert.Equal(new[] { "3000", "60", "150" }, items.Select(item => item.NumLabel.text));
        }
    }
}
