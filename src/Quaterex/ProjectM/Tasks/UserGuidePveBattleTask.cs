/*
 * Adds a guide overlay layer to the level battle. That layer is requested alongside the battle's
 * own and reports to the same load callback. When the battle starts, the overlay is pushed, its
 * controller is bound once, the battle is paused and the first guide is shown. The guide's end
 * event hides the overlay, removes its layer and resumes the battle. Stopping the task clears the
 * controller and destroys the layer before the base battle stops.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The tutorial's level battle: the level battle with the battle guide overlay
    /// (UserGuideBattleUIController) over it. XiaoMan's first guide holds the battle until its
    /// last line is tapped through.
    /// </summary>
    public class UserGuidePveBattleTask : PveBattleTask
    {
        /// <summary>
        /// Id of the guide shown at battle start, placed at Vector3.zero.
        /// </summary>
        public const int FirstGuideId = 101;

        private QuaterexScreenLayer _guideLayer;
        private UserGuideBattleUIController _guideCtrl;

        public UserGuidePveBattleTask()
            : base(typeof(UserGuidePveBattleTask).Name)
        {
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            base.StartLoadLayerRes(OnLayerLoadFinished);
            // The guide layer registers the same callback as the battle's layers, so that callback
            // also fires for this layer.
            _guideLayer = SceneManager.instance.FindOrCreateLayer("BattleUserGuideUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("BattleUserGuideUI"));
            _guideLayer.events += OnLayerLoadFinished;
        }

        protected override void OnBattleStarted()
        {
            SceneManager.instance.PushStack(_guideLayer);
            // Binding happens once per controller, so OnGuideEnd is subscribed once.
            if (_guideCtrl == null)
            {
                UserGuideBattleUIController[] ctrls = _guideLayer.GetComponentsInChildren<UserGuideBattleUIController>(true);
                if (ctrls.Length == 0)
                {
                    throw new Exception("UserGuideBattleUIController can not find");
                }
                _guideCtrl = ctrls[0];
                _guideCtrl.EventOnGuideEnd += OnGuideEnd;
            }
            // The pause is set before the guide appears; in this class only OnGuideEnd clears it.
            IsBattlePaused = true;
            _guideCtrl.ShowXiaomanGuide(FirstGuideId, Vector3.zero);
        }

        private void OnGuideEnd()
        {
            _guideCtrl.HideXiaomanGuide();
            SceneManager.instance.RemoveFromStack(_guideLayer);
            IsBattlePaused = false;
        }

        protected override void OnStop()
        {
            if (_guideCtrl != null)
            {
                // The controller is cleared and forgotten, so a later start binds it afresh and
                // subscribes OnGuideEnd again.
                _guideCtrl.ClearContext();
                _guideCtrl = null;
            }
            // The guide layer is destroyed before the base stop runs.
            SceneManager.instance.DestroyLayer(_guideLayer);
            base.OnStop();
        }
    }
}
