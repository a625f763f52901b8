using Quaterex.ProjectM.Core;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The opening a new player sees once after the first login. Its layer holds no controller in
    /// this code: a touch on its button leaves for the main scene, as the siblings' main-UI button does.
    /// </summary>
    public class OpeningUITask : UITaskBase
    {
        public OpeningUITask() : base(typeof(OpeningUITask).Name)
        {
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("OpeningUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("OpeningUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);
            UIButton skipButton = _uiLayer.GetComponentsInChildren<UIButton>(true)[0];
            UIEventListener.Get(skipButton.gameObject).onClick = go => OnUIMainUIButtonClick();
            UnblockUIInput();
        }

        protected override void OnStop()
        {
            SceneManager.instance.RemoveFromStack(_uiLayer);
            base.OnStop();
        }
    }
}
