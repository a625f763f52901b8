/*
 * Shows a confirm-or-cancel window whose body depends on which setup method ran. Each
 * SetupForStartBy method picks a body name and stores a closure that fills that body with the
 * arguments given. One of them must run before the layer loads, because drawing uses both values
 * without a null check. After loading, the controller is bound once, the chosen body is shown and
 * filled, and input is unblocked. Confirm stops the task and then runs any action from
 * SetEventOnConfirm; cancel only stops it.
 */
using System;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The tips window over the calling screen (TipsWindowUIController with its TipsWindow item
    /// bodies): it shows what a purchase or use gives and costs; confirm closes it and runs the
    /// caller's action, cancel only closes it.
    /// </summary>
    public class TipsWindowUITask : UITaskBase
    {
        /// <summary>
        /// The child body that ShowBody displays; set only by the setup methods.
        /// </summary>
        private string _bodyName;
        /// <summary>
        /// Captures the setup call's arguments so the draw step can write them into the body later.
        /// </summary>
        private Action<TipsWindowUIController> _fillBody;
        /// <summary>
        /// Optional; when null, confirm only closes the window.
        /// </summary>
        private Action _onConfirm;

        public TipsWindowUITask()
            : base(typeof(TipsWindowUITask).Name)
        {
        }

        public void SetupForStartByPveLevelsRefresh(int instanceId, uint difficulty, int levelId, int releaseRefreshCount, int refreshCost)
        {
            _bodyName = "PveLevelsRefresh";
            // The controller takes the cost before the remaining count, the reverse of this
            // method's parameter order.
            _fillBody = ctrl => ctrl.SetTipsInfoForPveLevelsRefresh(refreshCost, releaseRefreshCount);
        }

        public void SetupForStartByStrengthSupplyByItem(int itemNum)
        {
            _bodyName = "EnergySupplyByItem";
            _fillBody = ctrl => ctrl.EnergySupplyByItem.SetTipsInfoForEnergySupplyByItem(itemNum);
        }

        public void SetupForStartByStrengthRefresh(int supplyValue, int releaseSupplyCount, int goldCost)
        {
            _bodyName = "EnergySupplement";
            // The arguments reach the controller reordered as cost, supply value, then count.
            _fillBody = ctrl => ctrl.EnergySupplement.SetTipsInfoForEnergySupply(goldCost, supplyValue, releaseSupplyCount);
        }

        public void SetEventOnConfirm(Action onConfirm)
        {
            // A later call replaces the earlier action, and passing null clears it.
            _onConfirm = onConfirm;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("TipsWindowUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("TipsWindowUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);
            // Binding and subscribing happen once per controller, so reloading the layer does not
            // double the button handlers.
            if (_tipsCtrl == null)
            {
                TipsWindowUIController[] ctrls = _uiLayer.GetComponentsInChildren<TipsWindowUIController>(true);
                if (ctrls.Length == 0)
                {
                    throw new Exception("TipsWindowUIController can not find");
                }
                _tipsCtrl = ctrls[0];
                _tipsCtrl.EventOnConfirmButtonClick += OnConfirmButtonClick;
                _tipsCtrl.EventOnCancelButtonClick += OnCancelButtonClick;
            }
            // The body is drawn before input is unblocked, so the first possible tap already sees
            // the filled body.
            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            _tipsCtrl.ShowBody(_bodyName);
            // Throws NullReferenceException if no setup method ran, because _fillBody is then
            // null.
            _fillBody(_tipsCtrl);
        }

        private void OnConfirmButtonClick()
        {
            // Clicks while input is blocked or the task is not running are ignored, so a double
            // tap cannot stop the task twice or run the action twice.
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Stop runs before the confirm action, so the window is already stopping when the
            // caller's action runs, for example when that action starts another task.
            Stop();
            if (_onConfirm != null)
            {
                _onConfirm();
            }
        }

        private void OnCancelButtonClick()
        {
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CancelButton");
            // _onConfirm is left set, but the task is stopped and will not call it.
            Stop();
        }

        private TipsWindowUIController _tipsCtrl
        {
            get { return _uiCtrl as TipsWindowUIController; }
            set { _uiCtrl = value; }
        }
    }
}
