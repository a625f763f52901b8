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
    /// one not shown yet whose trigger has happened (an empty trigger always has). Launching one shows
    /// its overlay layer; the screen is blocked until the overlay is up, and pauses this task by name
    /// at its next press.
    /// </summary>
    public class UserGuideUITask : UITaskBase
    {
        private static readonly HashSet<string> _triggers = new HashSet<string>();
        private static readonly HashSet<int> _shownGuides = new HashSet<int>();
        private static string _paramInfo = string.Empty;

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
                if (guide.Location == location && !_shownGuides.Contains(guide.UserGuideId) &&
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
            UITaskManager.Instance.StartUITask<UserGuideUITask>(typeof(UserGuideUITask).Name, task => task._onUnblock = onUnblock);
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("UserGuideUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("UserGuideUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);
            UnblockUIInput();
            if (_onUnblock != null)
            {
                _onUnblock();
                _onUnblock = null;
            }
        }
    }
}
