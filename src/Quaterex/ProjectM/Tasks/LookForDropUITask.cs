/*
 * Builds the text lines for every pve level that can drop a given item and shows them once the
 * layer loads. OnLoadResComplete only copies _levelList into the list controller, so SetupForStart
 * has to run before the load finishes. The close button pauses the task.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Where an item drops: a line per pve level whose drops hold it ("instance level"), in an
    /// InfoListUIController; close pauses. Going to a level is not in this version, so the screens
    /// and the way back it is given stay unused.
    /// </summary>
    public class LookForDropUITask : UITaskBase
    {
        private readonly List<string> _levelList = new List<string>();

        public LookForDropUITask()
            : base(typeof(LookForDropUITask).Name)
        {
        }

        public void SetupForStart(ClientItemInfo itemInfo, UITaskBase[] srcTasks, Action onReturn)
        {
            // Cleared so that a second setup on the same task does not add to the old lines.
            _levelList.Clear();
            foreach (ClientPveInstanceInfo instance in GameClient.instance.playerContext.GetInstanceInfoList())
            {
                foreach (ClientPveInstanceDifficultInfo difficult in instance.DifficultList)
                {
                    foreach (ClientPveLevelInfo level in difficult.LevelList)
                    {
                        ConfPveLevelInfo conf = level.ConfPveLevelInfo;
                        // Only drops of type ItemType.Item with the same id match, from either the
                        // normal or the boss drop list. A level that has the item in both lists
                        // still yields one line.
                        if (conf.ItemDropList.Exists(drop => drop.Type == ItemType.Item && drop.Id == itemInfo.ItemId)
                            || conf.BossItemDropList.Exists(drop => drop.Type == ItemType.Item && drop.Id == itemInfo.ItemId))
                        {
                            // Each line is the instance name, a space and the level name, so "A"
                            // and "1-3" give "A 1-3". The same level name under two difficulties
                            // gives two equal lines.
                            _levelList.Add(instance.InstanceName + " " + level.LevelName);
                        }
                    }
                }
            }
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("LookForDropUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("LookForDropUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);
            // The controller is looked up and the close handler subscribed only on the first load,
            // so later loads do not stack handlers. The items are refreshed on every load.
            if (_baseController == null)
            {
                _baseController = GetController<InfoListUIController>(_uiLayer.gameObject);
                _baseController.eventOnCloseButtonClick += OnCloseButtonClick;
            }
            _baseController.UpdateInfoItems(_levelList);
            UnblockUIInput();
        }

        private void OnCloseButtonClick()
        {
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CancelButton");
            // Pause, unlike Stop, keeps the task and its list.
            Pause();
        }

        private InfoListUIController _baseController
        {
            // Null when _uiCtrl holds a controller of another type.
            get { return _uiCtrl as InfoListUIController; }
            set { _uiCtrl = value; }
        }
    }
}
