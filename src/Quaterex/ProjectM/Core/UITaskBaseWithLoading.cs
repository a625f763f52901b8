using System;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// A screen task that shows the loading screen from each start or resume until its resources are in.
    /// </summary>
    public class UITaskBaseWithLoading : UITaskBase
    {
        private bool _showingLoading;

        public UITaskBaseWithLoading(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Work a screen may do before it is started; by default there is none and onPrepareOk runs at once.
        /// </summary>
        public virtual void PrepareForStart(Action onPrepareOk, Action onPrepareFail)
        {
            if (onPrepareOk != null)
            {
                onPrepareOk();
            }
        }

        protected override bool OnStart()
        {
            ShowLoadingScreen(true);
            return base.OnStart();
        }

        protected override bool OnResume()
        {
            ShowLoadingScreen(true);
            return base.OnResume();
        }

        protected override void PreOnLoadResComplete()
        {
            ShowLoadingScreen(false);
        }

        protected override void OnPause()
        {
            ShowLoadingScreen(false);
            base.OnPause();
        }

        protected override void OnStop()
        {
            ShowLoadingScreen(false);
            base.OnStop();
        }

        private void ShowLoadingScreen(bool show)
        {
            if (_showingLoading != show)
            {
                _showingLoading = show;
                UITaskManager.Instance.ShowLoading(show);
            }
        }
    }
}
