using System;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The recharge screen (its "Recharge" and "VIPPrivilege" pages), as far as this version holds it: its layer and the way back.
    /// </summary>
    public class RechargeUITask : ReturnButtonUITask
    {
        public RechargeUITask()
            : base(typeof(RechargeUITask).Name)
        {
        }

        public void SetupForStart(string mode, Action onReturn)
        {
            _onReturn = onReturn;
        }
    }
}
