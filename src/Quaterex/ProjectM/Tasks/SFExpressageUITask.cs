using System;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The SF express screen, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class SFExpressageUITask : ReturnButtonUITask
    {
        public SFExpressageUITask()
            : base(typeof(SFExpressageUITask).Name)
        {
        }

        public void SetupForStart(string mode, Action onReturn)
        {
            _onReturn = onReturn;
        }
    }
}
