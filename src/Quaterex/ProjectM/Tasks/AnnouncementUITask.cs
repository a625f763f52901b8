using System;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The announcements popup, as far as this version holds it: its layer and the way back. Both
    /// its buttons close it and run the opener's close action.
    /// </summary>
    public class AnnouncementUITask : ReturnButtonUITask
    {
        public AnnouncementUITask()
            : base(typeof(AnnouncementUITask).Name)
        {
        }

        public void SetupForStart(Action onClose)
        {
            _onReturn = onClose;
        }

        protected override void OnUIMainUIButtonClick()
        {
            if (_onReturn == null)
            {
                base.OnUIMainUIButtonClick();
                return;
            }
            OnReturnButtonClick();
        }
    }
}
