/*
 * Runs a small dialog task. A caller first stores the dialog name, button names, label texts and
 * click callback through SetupForStart or the protected SetupDlg. Then the layer named at
 * construction loads, the controller is bound once, and ShowDlg draws those stored values.
 * SetupBoxDlg builds on the same callback to send a claim request and show either its items or a
 * failure tip.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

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
            /// <summary>
            /// The only type; its name becomes the dialog name, "SweepCountSelectionDlg".
            /// </summary>
            SweepCountSelectionDlg,
        }

        /// <summary>
        /// Set once by the constructor; subclasses pass their own layer, and the public constructor
        /// passes the shared one.
        /// </summary>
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
            // The sweep dialog always gets the same three buttons; the one pressed reaches
            // onButtonClick by its name.
            SetupDlg(dlgType.ToString(), new string[] { "ButtonSweepOnce", "ButtonSweepMulti", "ButtonClose" }, msgDict, onButtonClick);
        }

        protected void SetupDlg(string dlgName, string[] buttonNames, Dictionary<string, string> msgDict, Action<string> onButtonClick)
        {
            _dlgName = dlgName;
            _buttonNames = buttonNames;
            _msgDict = msgDict;
            _onButtonClick = onButtonClick;
        }

        /// <summary>
        /// A box's dialog: its labels, with "get" beside "close" while canTake. "get" sends the claim
        /// newClaim makes; on success onTaken runs and the got-items popup shows the ack's items,
        /// else the failure tip shows.
        /// </summary>
        protected void SetupBoxDlg<T>(string dlgName, Dictionary<string, string> labels, bool canTake, Func<T> newClaim, Func<T, List<ProDropItemInfo>> itemsOf, Action onTaken)
            where T : NetworkTransactionTask
        {
            // With canTake false only "ButtonClose" exists, and the callback ignores every name
            // but "ButtonGet", so closing sends nothing.
            SetupDlg(dlgName, canTake ? new string[] { "ButtonGet", "ButtonClose" } : new string[] { "ButtonClose" }, labels, buttonName =>
            {
                if (buttonName != "ButtonGet")
                {
                    return;
                }
                // A new claim task is made per press, only after the dialog has already stopped.
                T task = newClaim();
                // The handler reads the captured task rather than its argument, and itemsOf is
                // applied only once the claim has succeeded.
                task.onStop += t =>
                {
                    if (task.isSuccess)
                    {
                        onTaken();
                        UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, getItemTask => getItemTask.SetupForStart(itemsOf(task)));
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(task.isRelogin ? "NetTaskFailRelogin" : "NetTaskFail", string.Empty).Value);
                    }
                };
                task.Start();
            });
        }

        /// <summary>
        /// One of a box's contents as its dialog lists it: "name xN".
        /// </summary>
        protected static string GetContentText(ItemType type, int id, uint num)
        {
            string icon;
            string name;
            bool isFragment = false;
            // The lookup's result is ignored, and name is used as the out call leaves it; e.g. a
            // name "Gold" with num 5 gives "Gold x5".
            PlayerContext.GetDetailFromItemIdAndType(type, id, out icon, out name, ref isFragment);
            return name + " x" + num;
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
                // Inactive children are searched too; a layer without the controller throws here
                // instead of failing later.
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
            // Reads the values SetupDlg stored, so a setup call must come before the layer
            // finishes loading.
            _dlgCtrl.ShowDlg(_dlgName, _buttonNames, _msgDict);
        }

        private void OnButtonClick(string buttonName)
        {
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Stopped before the callback, so the dialog closes even when the callback opens
            // another task; a null callback only closes it.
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
