using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The user guide. The statics tell a screen which guide (UserGuideData) is due at its location:
    /// one not shown yet, past the player's guide step, whose trigger has happened (an empty trigger
    /// always has). Launching one shows its overlay (UserGuideUIController, its panel and girl); the
    /// screen is blocked until the overlay is up, and pauses this task by name at its next press,
    /// which ends the guide: one that NeedNtfServer then sends its id as the player's step.
    /// </summary>
    public class UserGuideUITask : UITaskBase
    {
        private static readonly HashSet<string> _triggers = new HashSet<string>();
        private static readonly HashSet<int> _shownGuides = new HashSet<int>();
        private static string _paramInfo = string.Empty;

        private ConfUserGuideData _guide;
        private Action _onUnblock;

        public UserGuideUITask()
            : base(typeof(UserGuideUITask).Name)
        {
        }

        /// <summary>
        /// A screen's guide location is its task's name.
        /// </summary>
        public static string GetLocationByUITaskName(string taskName)
        {
            return taskName;
        }

        /// <summary>
        /// The first due guide at that location, or null.
        /// </summary>
        public static ConfUserGuideData QueryUserGuide(string location)
        {
            foreach (KeyValuePair<int, ConfUserGuideData> pair in (LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader).GetUserGuideDataDict())
            {
                ConfUserGuideData guide = pair.Value;
                if (guide.Location == location && !_shownGuides.Contains(guide.UserGuideId) && guide.UserGuideId > GameClient.instance.playerContext.UserGuideCurrStep &&
                    (string.IsNullOrEmpty(guide.Trigger) || _triggers.Contains(guide.Trigger)))
                {
                    return guide;
                }
            }
            return null;
        }

        public static void TriggerUserGuide(string triggerCond)
        {
            _triggers.Add(triggerCond);
        }

        public static string CreateTriggerCondByChangeNameFinished()
        {
            return "ChangeNameFinished";
        }

        /// <summary>
        /// The Param of the guide launched last.
        /// </summary>
        public static string GetUserGuideParamInfo()
        {
            return _paramInfo;
        }

        public static void LaunchUserGuide(ConfUserGuideData guide, Action onLaunch, Action onBlock, Action onUnblock)
        {
            _shownGuides.Add(guide.UserGuideId);
            _paramInfo = guide.Param ?? string.Empty;
            if (onLaunch != null)
            {
                onLaunch();
            }
            if (onBlock != null)
            {
                onBlock();
            }
            UITaskManager.Instance.StartUITask<UserGuideUITask>(typeof(UserGuideUITask).Name, task =>
            {
                task._guide = guide;
                task._onUnblock = onUnblock;
            });
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("UserGuideUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("UserGuideUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);
            if (_guideCtrl == null)
            {
                _guideCtrl = GetController<UserGuideUIController>(_uiLayer.gameObject);
            }
            _guideCtrl.SetUserGuideUI(_guide.ShowUserGuideUI ? _guide.UserGuideUIRootName : null, _guide.ShowUserGuideUI ? _guide.XiaomanUIRootName : null);
            UnblockUIInput();
            if (_onUnblock != null)
            {
                _onUnblock();
                _onUnblock = null;
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (_guide.NeedNtfServer)
            {
                new UserGuideReqNetTask(_guide.UserGuideId).Start();
            }
        }

        private UserGuideUIController _guideCtrl
        {
            get { return _uiCtrl as UserGuideUIController; }
            set { _uiCtrl = value; }
        }
    }
}
