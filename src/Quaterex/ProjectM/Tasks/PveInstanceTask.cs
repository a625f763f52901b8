/*
 * Drives the chapter selection screen from the player's PVE instance list. On every start it
 * gathers each chapter's sprites, and once the layer is up it binds the controller a single time,
 * draws the chapter list and selects a chapter. The chapter taps write the selection into
 * _selectedInstanceId, and the enter button reads it from there. Leaving through enter or the main
 * button pauses this task before the next one starts, and stopping clears the controller's
 * context.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The chapter pick (ChapterSelectionUIController): every PVE instance with its picture, stars
    /// and lock. A tap selects a chapter and shows its description; "enter" opens its levels
    /// (PveInstanceLevelsTask), a locked one shows its unlock text instead. A chapter just unlocked
    /// plays the unlock effect once.
    /// </summary>
    public class PveInstanceTask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Instance id of the chapter last passed to SelectChapter; the enter button looks the
        /// instance up again by this id in the player context instead of using the item's cached
        /// lock state.
        /// </summary>
        private int _selectedInstanceId;
        private GameObject _unlockEffectObj;

        public PveInstanceTask()
            : base(typeof(PveInstanceTask).Name)
        {
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("ChapterSelectionUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("ChapterSelectionUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            // Always true, so the sprite set is rebuilt from the current instance list on every
            // start.
            return true;
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (ClientPveInstanceInfo instance in GameClient.instance.playerContext.GetInstanceInfoList())
            {
                // Both the open and the locked picture are loaded for each chapter; a picture
                // shared by two chapters is added once because of the key check.
                foreach (string sprite in new string[] { instance.ConfPveInstanceInfo.Picture, instance.ConfPveInstanceInfo.LockPicture })
                {
                    if (!spriteDict.ContainsKey(sprite))
                    {
                        spriteDict.Add(sprite, new SpriteInfo(sprite));
                    }
                }
            }
        }

        protected override void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);
            // _chapterCtrl lives in the base's _uiCtrl, so binding the events and finding the
            // effect happen only on the first load; later loads reuse them, and the button
            // handlers are not added twice.
            if (_chapterCtrl == null)
            {
                ChapterSelectionUIController[] ctrls = _uiLayer.GetComponentsInChildren<ChapterSelectionUIController>(true);
                if (ctrls.Length == 0)
                {
                    throw new Exception("ChapterSelectionUIController can not find");
                }
                _chapterCtrl = ctrls[0];
                _chapterCtrl.eventOnMainSceneButtonClick += OnUIMainUIButtonClick;
                _chapterCtrl.eventOnEnterChapterButtonClick += OnEnterChapterButtonClick;
                _unlockEffectObj = _chapterCtrl.transform.Find("UnlockEffect").gameObject;
                _unlockEffectObj.SetActive(false);
            }
            UpdateDynamicDataToView();
            UnblockUIInput();
            PMCommonUtility.PlayBackgroundMusicWithID("PVEBattleReadyBG");
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            PlayerContext ctx = GameClient.instance.playerContext;
            List<ClientPveInstanceInfo> instances = ctx.GetInstanceInfoList();
            // The pending unlock id is read and then deleted, so only this one refresh sees it; a
            // stored -1 becomes null, meaning no effect. E.g. a stored 4 passes 4, while -1 or no
            // value passes null.
            int? unlockInstanceId = ctx.ReadNextUnlockInstanceInfo();
            ctx.DeleteNextUnlockInstanceInfo();
            _chapterCtrl.UpdateChapters(instances, _spriteDict, unlockInstanceId == -1 ? null : unlockInstanceId, _unlockEffectObj);
            _chapterCtrl.SetDefaultScrollValue();
            foreach (ChapterSelectionItemUIController item in _chapterCtrl.chapterItemList)
            {
                item.eventOnSpriteClick += OnChapterClick;
            }
            // The last open chapter is selected at first.
            ClientPveInstanceInfo selected = instances.FindLast(instance => !instance.IsLock) ?? instances[0];
            SelectChapter(_chapterCtrl.chapterItemList.Find(item => item.chapterId == selected.InstanceId));
        }

        private void SelectChapter(ChapterSelectionItemUIController selected)
        {
            _selectedInstanceId = selected.chapterId;
            foreach (ChapterSelectionItemUIController item in _chapterCtrl.chapterItemList)
            {
                item.SetSelectedState(item == selected);
            }
            _chapterCtrl.SetChapterInfo(selected.isLocked ? selected.instanceInfo.ConfPveInstanceInfo.UnlockDescribe : selected.chapterDescription);
        }

        private void OnChapterClick(ChapterSelectionItemUIController sender)
        {
            // Taps are ignored while input is blocked or the task is not running, e.g. before the
            // load completes or after the task has paused.
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("PageButton");
            SelectChapter(sender);
            sender.SetClickedEffect();
        }

        private void OnEnterChapterButtonClick()
        {
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // The lookup is fresh, so the lock reflects the player context now; a locked chapter
            // only shows its unlock text and the screen stays.
            ClientPveInstanceInfo instance = GameClient.instance.playerContext.GetInstanceInfoById(_selectedInstanceId);
            if (instance.IsLock)
            {
                TipsBoxTask.Show(instance.ConfPveInstanceInfo.UnlockDescribe);
                return;
            }
            // Paused before the level task starts; the setup callback reads _selectedInstanceId
            // when the level task runs it.
            Pause();
            UITaskManager.Instance.StartUITask<PveInstanceLevelsTask>(typeof(PveInstanceLevelsTask).Name, (task) =>
            {
                task.SetupForStart(_selectedInstanceId);
            });
        }

        protected override void OnUIMainUIButtonClick()
        {
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CancelButton");
            Pause();
            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
        }

        protected override void OnStop()
        {
            // The controller is null when no load has completed, and then the clear is skipped.
            if (_chapterCtrl != null)
            {
                _chapterCtrl.ClearContext();
            }
            base.OnStop();
        }

        private ChapterSelectionUIController _chapterCtrl
        {
            get { return _uiCtrl as ChapterSelectionUIController; }
            set { _uiCtrl = value; }
        }
    }
}
