using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The equipment and kongfu detail screen, as far as this version holds it: its layer over the
    /// opener's screen and the way back; return pauses it, uncovering the opener, and the main-screen
    /// button pauses the opener too.
    /// </summary>
    public class EquipKongfuDetailUITask : ReturnButtonUITask
    {
        private UITaskBase _srcTask;

        public EquipKongfuDetailUITask()
            : base(typeof(EquipKongfuDetailUITask).Name)
        {
        }

        public void SetupForStart(ConfKongfu kongfuInfo, string srcButton, UITaskBase srcTask)
        {
            _srcTask = srcTask;
        }

        public void SetupForStart(ConfEquip equipInfo, string srcButton, UITaskBase srcTask)
        {
            _srcTask = srcTask;
        }

        protected override void OnUIMainUIButtonClick()
        {
            if (!_blockUIInput && state == TaskState.Running && _srcTask != null && _srcTask.state == TaskState.Running)
            {
                _srcTask.Pause();
            }
            base.OnUIMainUIButtonClick();
        }

        protected override void OnReturnButtonClick()
        {
            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }
            Pause();
        }
    }
}
