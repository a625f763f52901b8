using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The equipment and kongfu detail screen, as far as this version holds it: its layer over the
    /// opener's screen, and the way back. Return pauses it, uncovering the opener; the main-screen
    /// button is the base one.
    /// </summary>
    public class EquipKongfuDetailUITask : UITaskBase
    {
        private ConfKongfu _kongfuInfo;
        private ConfEquip _equipInfo;

        public EquipKongfuDetailUITask()
            : base(typeof(EquipKongfuDetailUITask).Name)
        {
        }

        protected ReturnButtonUIController _baseController
        {
            get { return _uiCtrl as ReturnButtonUIController; }
            set { _uiCtrl = value; }
        }

        public void SetupForStart(ConfKongfu kongfuInfo, string srcButton, UITaskBase srcTask)
        {
            _kongfuInfo = kongfuInfo;
            _equipInfo = null;
        }

        public void SetupForStart(ConfEquip equipInfo, string srcButton, UITaskBase srcTask)
        {
            _equipInfo = equipInfo;
            _kongfuInfo = null;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("EquipKongfuDetailUIPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath("EquipKongfuDetailUIPrefab"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("EquipKongfuDetailUITask::OnLoadResComplete " + (_kongfuInfo != null ? _kongfuInfo.Name : (_equipInfo != null ? _equipInfo.Name : string.Empty)));
            SceneManager.instance.PushStack(_uiLayer);
            if (_baseController == null)
            {
                _baseController = GetController<ReturnButtonUIController>(_uiLayer.gameObject);
                _baseController.EventOnReturnButtonClick += OnReturnButtonClick;
                _baseController.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
            }
            UnblockUIInput();
        }

        private void OnReturnButtonClick()
        {
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            Pause();
        }
    }
}
