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

        [Fact]
        public void ThePrivilegePageShowsEachLevelsPrivilegesAndGiftBox()
        {
            _main.EnterMainScene();
            MainSceneTests.Click(_main._ui.PlayerInfoUIButton.gameObject);
            MainSceneTests.Click(MainSceneTests.Child("PlayerInfoUI", "PrivilegeButton"));
            // The pages are the children VipPrivilege0-2, made once the gift boxes are fetched.
            LoginTests.RunUntil(() => MainSceneTests.Shown("RechargeUI") && LoginTests.Root("RechargeUI").GetComponentsInChildren<Transform>(true).Any(t => t.name == "VipPrivilege2"));

            ClientConfigDataLoader loader = (ClientConfigDataLoader)LogicDataHelper.ConfigDataLoader;
            foreach (int level in new[] { 0, 1, 2 })
            {
                VipPrivilegeUIController page = MainSceneTests.Child("RechargeUI", "VipPrivilege" + level).GetComponent<VipPrivilegeUIController>();
                Assert.Equal(level.ToString(), page.VipValueLabel.text);
                Assert.Equal(loader.GetVIPPrivilege(level).Des, page.VipPrivilegeInfoLabel.text);
                Assert.Equal(loader.GetVIPPrivilege(level).LevelUpRechargeNum.ToString(), page.GoldValueLabel.text);
                Assert.Equal("item_" + (3111 + level), page.ItemSprite1.spriteName);
                Assert.Equal(new[] { "Icon_GameMoney", "Icon_GoldMoney", "Icon_LegacyPoint" }, new[] { page.ItemSprite2, page.ItemSprite3, page.ItemSprite4 }.Select(sprite => sprite.spriteName));
                Assert.True(page.BuyButton.gameObject.activeSelf);
            }
            VipPrivilegeUIController first = MainSceneTests.Child("RechargeUI", "VipPrivilege0").GetComponent<VipPrivilegeUIController>();
            Assert.Equal(new[] { "10", "30" }, new[] { first.CurrentPriceValueLabel.text, first.OriginalPriceValueLabel.text });
        }
    }
}
