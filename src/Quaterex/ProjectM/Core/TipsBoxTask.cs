using UnityEngine;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// The tip box: a line of text on top of every screen that fades out by itself (the end of the box's
    /// animation pauses the task). Error tips are written in red. A tip shown while another is up replaces it.
    /// </summary>
    public class TipsBoxTask : UITaskBase
    {
        private const string LayerName = "TipsBoxUI";
        private string _tips;
        private TipsType _type;

        public TipsBoxTask()
            : base(typeof(TipsBoxTask).Name)
        {
        }

        public static void Show(string tips)
        {
            Show(tips, TipsType.Normal);
        }

        public static void Show(string tips, TipsType type)
        {
            UITaskManager.Instance.StartUITask<TipsBoxTask>(typeof(TipsBoxTask).Name, task => task.SetupForStart(tips, type));
        }

        /// <summary>
        /// On a box already up, the new text shows at once.
        /// </summary>
        public void SetupForStart(string tips, TipsType type)
        {
            _tips = tips;
            _type = type;
            if (state == TaskState.Running && !_blockUIInput)
            {
                UpdateDynamicDataToView();
            }
        }

        private TipsBoxUIController TipsBoxUICtrl
        {
            get { return _uiCtrl as TipsBoxUIController; }
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer(LayerName, ScreenLayerType.UI, ResourcePathHelper.GetResPath(LayerName));
            _uiLayer.isAlwaysOnTopOfStack = true;
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);
            if (_uiCtrl == null)
            {
                _uiCtrl = _uiLayer.GetComponentsInChildren<TipsBoxUIController>(true)[0];
                TipsBoxUICtrl.eventOnTipsBoxProcessEnd += OnTipsBoxProcessEnd;
            }
            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            TipsBoxUICtrl.infoLabel.color = _type == TipsType.Error ? new Color(1f, 0f, 0f) : Color.white;
            TipsBoxUICtrl.SetTipsInfo(_tips);
            TipsBoxUICtrl.StartTipsBoxAction();
        }

        private void OnTipsBoxProcessEnd()
        {
            Pause();
        }
    }
}
