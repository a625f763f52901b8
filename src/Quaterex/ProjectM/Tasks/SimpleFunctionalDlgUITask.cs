using System;
using System.Collections.Generic;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// A dialog over the calling screen (SimpleFunctionalDlgUIController) whose buttons the caller
    /// handles by name; any button closes it first. The other small dialogs of these screens are
    /// built on it with their own layer.
    /// </summary>
    public class SimpleFunctionalDlgUITask : UITaskBase
    {
        public enum FunctionalDlgType
        {
            SweepCountSelectionDlg,
        }

        private readonly string _layerName;
        private string _dlgName;
        private string[] _buttonNames;
        private Dictionary<string, string> _msgDict;
        private Action<string> _onButtonClick;

        public SimpleFunctionalDlgUITask()
            : this(typeof(SimpleFunctionalDlgUITask).Name, "SimpleFunctionalDlgUI")
        {
        }

        protected SimpleFunctionalDlgUITask(string name, string layerName)
            : base(name)
        {
            _layerName = layerName;
        }

        public void SetupForStart(FunctionalDlgType dlgType, Action<string> onButtonClick, Dictionary<string, string> msgDict)
        {
            SetupDlg(dlgType.ToString(), new string[] { "ButtonSweepOnce", "ButtonSweepMulti", "ButtonClose" }, msgDict, onButtonClick);
        }

        protected void SetupDlg(string dlgName, string[] buttonNames, Dictionary<string, string> msgDict, Action<string> onButtonClick)
        {
            _dlgName = dlgName;
            _buttonNames = buttonNames;
            _msgDict = msgDict;
            _onButtonClick = onButtonClick;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer(_layerName, ScreenLayerType.UI, ResourcePathHelper.GetResPath(_layerName));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);
            if (_dlgCtrl == null)
            {
                SimpleFunctionalDlgUIController[] ctrls = _uiLayer.GetComponentsInChildren<SimpleFunctionalDlgUIController>(true);
                if (ctrls.Length == 0)
                {
                    throw new Exception("SimpleFunctionalDlgUIController can not find");
                }
                _dlgCtrl = ctrls[0];
                _dlgCtrl.EventOnButtonClick += OnButtonClick;
            }
            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            _dlgCtrl.ShowDlg(_dlgName, _buttonNames, _msgDict);
        }

        private void OnButtonClick(string buttonName)
        {
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            Stop();
            if (_onButtonClick != null)
            {
                _onButtonClick(buttonName);
            }
        }

        private SimpleFunctionalDlgUIController _dlgCtrl
        {
            get { return _uiCtrl as SimpleFunctionalDlgUIController; }
            set { _uiCtrl = value; }
        }
    }
}
