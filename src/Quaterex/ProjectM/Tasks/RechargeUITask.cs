using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The recharge screen (its "Recharge" and "VIPPrivilege" pages), as far as this version holds it:
    /// its layer, the way back, and on the VIP page one VipPrivilegeUIController a VIP level (its child
    /// "VipPrivilege" + level) with the level's row and the mall's entry for its gift box, fetched first; the
    /// box is bought and previewed as the mall's gift list does.
    /// </summary>
    public class RechargeUITask : ReturnButtonUITask
    {
        private const string VIPPrivilegeMode = "VIPPrivilege";

        private string _mode;
        private bool _isVIPGiftListFetched;

        public RechargeUITask()
            : base(typeof(RechargeUITask).Name)
        {
        }

        public void SetupForStart(string mode, Action onReturn)
        {
            _mode = mode;
            _onReturn = onReturn;
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return _mode == VIPPrivilegeMode;
        }

        /// <summary>
        /// Each shown level's gift box icon and content icons.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (KeyValuePair<ConfVIPPrivilege, ClientMallItemInfo> page in GetVIPPages())
            {
                List<string> icons = new List<string> { page.Value.confItemInfo.Icon };
                foreach (StaticBoxContent content in GameClient.instance.playerContext.GetVIPPrivilegeGiftBox(page.Key.VIPLevel).Content)
                {
                    string icon;
                    string itemName;
                    bool isFragment = false;
                    if (PlayerContext.GetDetailFromItemIdAndType(content.Type, content.Id, out icon, out itemName, ref isFragment))
                    {
                        icons.Add(icon);
                    }
                }
                foreach (string icon in icons.Where(icon => !spriteDict.ContainsKey(icon)))
                {
                    spriteDict.Add(icon, new SpriteInfo(icon));
                }
            }
        }

        protected override void OnLoadResComplete()
        {
            base.OnLoadResComplete();
            if (_mode != VIPPrivilegeMode)
            {
                return;
            }
            if (!_isVIPGiftListFetched)
            {
                BlockUIInput();
                MallItemListReqNetTask task = new MallItemListReqNetTask(MallItemType.VIPSpecialGift);
                task.onStop += delegate(Task stopped)
                {
                    UnblockUIInput();
                    if (task.isSuccess)
                    {
                        _isVIPGiftListFetched = true;
                        UpdateDynamicDataAndView();
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(task.isRelogin ? "NetTaskFailRelogin" : "NetTaskFail").Value, TipsType.Error);
                    }
                };
                task.Start();
                return;
            }
            foreach (KeyValuePair<ConfVIPPrivilege, ClientMallItemInfo> page in GetVIPPages())
            {
                VipPrivilegeUIController pageCtrl = GetVIPPage(page.Key.VIPLevel);
                pageCtrl.InitWithInfo(page.Key, page.Value, page.Key.LevelUpRechargeNum, _spriteDict);
                pageCtrl.EventOnVIPGiftBoxBuyButtonClick -= OnVIPGiftBoxBuyButtonClick;
                pageCtrl.EventOnVIPGiftBoxBuyButtonClick += OnVIPGiftBoxBuyButtonClick;
                pageCtrl.EventOnVIPGiftBoxItemSpriteClick -= OnVIPGiftBoxItemSpriteClick;
                pageCtrl.EventOnVIPGiftBoxItemSpriteClick += OnVIPGiftBoxItemSpriteClick;
            }
        }

        private VipPrivilegeUIController GetVIPPage(int vipLevel)
        {
            return _baseController.transform.Find("VipPrivilege" + vipLevel).GetComponent<VipPrivilegeUIController>();
        }

        /// <summary>
        /// Buys the level's gift box once as the mall's gift list buys (its gold check, lack-of-gold box and
        /// tips); the level's page then shows the entry's new counts. A recharge from the lack-of-gold box comes
        /// back to this page with the opener's return action, kept here since the recharge page is this task again.
        /// </summary>
        private void OnVIPGiftBoxBuyButtonClick(int mallItemId, int price, int vipLevel)
        {
            Debug.Log("RechargeUITask::OnVIPGiftBoxBuyButtonClick");
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            Action onReturn = _onReturn;
            MallItemGiftListUITask.Buy(this, mallItemId, 1, price, delegate
            {
                GetVIPPage(vipLevel).UpdateWithMallInfo(GameClient.instance.playerContext.VIPGiftList.Find(info => info.MallItemID == mallItemId));
            }, delegate
            {
                UITaskManager.Instance.StartUITask<RechargeUITask>(typeof(RechargeUITask).Name, task => task.SetupForStart(VIPPrivilegeMode, onReturn));
            });
        }

        private void OnVIPGiftBoxItemSpriteClick(List<StaticBoxContent> boxContents)
        {
            Debug.Log("RechargeUITask::OnVIPGiftBoxItemSpriteClick");
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            MallItemGiftListUITask.StartGiftPreview(boxContents);
        }

        /// <summary>
        /// The VIP levels in order whose gift box the mall sells, with its entry; none before the fetch.
        /// </summary>
        private List<KeyValuePair<ConfVIPPrivilege, ClientMallItemInfo>> GetVIPPages()
        {
            List<KeyValuePair<ConfVIPPrivilege, ClientMallItemInfo>> pages = new List<KeyValuePair<ConfVIPPrivilege, ClientMallItemInfo>>();
            if (!_isVIPGiftListFetched)
            {
                return pages;
            }
            foreach (ConfVIPPrivilege vip in (LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader).GetVIPPrivilegeMap().Values.OrderBy(vip => vip.VIPLevel))
            {
                ClientMallItemInfo giftBox = GameClient.instance.playerContext.VIPGiftList.Find(info => info.ItemID == vip.VIPGiftBoxID);
                if (giftBox != null)
                {
                    pages.Add(new KeyValuePair<ConfVIPPrivilege, ClientMallItemInfo>(vip, giftBox));
                }
            }
            return pages;
        }
    }
}
