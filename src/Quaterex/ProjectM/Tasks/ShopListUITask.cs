/*
 * Shows the card soul shop from data in the player context. The shop list request is sent on
 * start, before base.OnStart runs. While the player context holds no list, GetGoods yields an
 * empty one, so sprite gathering and the view fill can run with no goods. When the request
 * succeeds, data and view are refreshed; when it fails, a failure tip shows instead.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The card soul shop: asks for the shop list and shows, in ShopListUIController's "CardSoulShop"
    /// mode, its goods, the player's card soul and the free refreshes (or the refresh tokens); the
    /// main-screen button goes back. Refreshing and buying have no request in this version.
    /// </summary>
    public class ShopListUITask : UITaskBase
    {
        public ShopListUITask()
            : base(typeof(ShopListUITask).Name)
        {
        }

        protected override bool OnStart()
        {
            CardSoulShopListReqNetTask task = new CardSoulShopListReqNetTask();
            task.onStop += delegate(Task t)
            {
                if (task.isSuccess)
                {
                    UpdateDynamicDataAndView();
                }
                else
                {
                    // The tip text depends on whether the failure needs a relogin.
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(task.isRelogin ? "NetTaskFailRelogin" : "NetTaskFail").Value);
                }
            };
            task.Start();
            return base.OnStart();
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("ShopListUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("ShopListUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            // Always true, so the goods' icons are gathered again on every start.
            return true;
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (ConfMysteryShop goods in GetGoods())
            {
                string icon;
                string itemName;
                bool isFragment = false;
                // The return value is ignored; the icon check below filters the sprites, dropping
                // null or empty names and any already listed.
                PlayerContext.GetDetailFromItemIdAndType(goods.ItemType, goods.ItemId, out icon, out itemName, ref isFragment);
                if (!string.IsNullOrEmpty(icon) && !spriteDict.ContainsKey(icon))
                {
                    spriteDict.Add(icon, new SpriteInfo(icon));
                }
            }
        }

        protected override void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);
            // The controller is kept in the base's _uiCtrl, so it is found and the main button
            // bound only on the first load.
            if (_baseController == null)
            {
                _baseController = GetController<ShopListUIController>(_uiLayer.gameObject);
                _baseController.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
            }
            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            PlayerContext playerContext = GameClient.instance.playerContext;
            _baseController.SwitchMode("CardSoulShop");
            _baseController.SetCardSoul(playerContext.CardSoul);
            // The refresh token's item id comes from configuration, and the player's count of that
            // item is cast to int for the controller.
            int tokenItemId = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.MysteryShopRefreshItemId).Value;
            _baseController.SetCardSoulShopRefreshCount(playerContext.CardSoulShopFreeRefreshCount, (int)playerContext.GetItemCountById(tokenItemId));
            _baseController.anyItemListPrefabUIController.InitWithList<ConfMysteryShop>(GetGoods(), _spriteDict, "Icon_CardSoul", false, null);
        }

        private static List<ConfMysteryShop> GetGoods()
        {
            // A null list, as before the shop list arrives, becomes a new empty list so callers
            // can iterate without checks.
            return GameClient.instance.playerContext.CardSoulShopItemList ?? new List<ConfMysteryShop>();
        }

        private ShopListUIController _baseController
        {
            get { return _uiCtrl as ShopListUIController; }
            set { _uiCtrl = value; }
        }
    }
}
