using System;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// A screen of which this version holds only its layer (the task's name without "Task", a blank
    /// placeholder) and its way back through ReturnButtonUIController: the main-screen button is the
    /// base one; the return button runs the return action the opener gave, or else does the same.
    /// </summary>
    public class ReturnButtonUITask : UITaskBase
    {
        protected Action _onReturn;

        public ReturnButtonUITask(string name)
            : base(name)
        {
        }

        protected ReturnButtonUIController _baseController
        {
            get { return _uiCtrl as ReturnButtonUIController; }
            set { _uiCtrl = value; }
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            string layerName = name.Substring(0, name.Length - "Task".Length);
            _uiLayer = SceneManager.instance.FindOrCreateLayer(layerName, ScreenLayerType.UI, ResourcePathHelper.GetResPath(layerName));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log(name + "::OnLoadResComplete");
            SceneManager.instance.PushStack(_uiLayer);
            if (_baseController == null)
            {
                _baseController = GetController<ReturnButtonUIController>(_uiLayer.gameObject);
                _baseController.EventOnReturnButtonClick += OnReturnButtonClick;
                _baseController.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
            }
            UnblockUIInput();
        }

        protected virtual void OnReturnButtonClick()
        {
            if (_onReturn == null)
            {
                OnUIMainUIButtonClick();
                return;
            }
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            Stop();
            _onReturn();
        }
    }
}
