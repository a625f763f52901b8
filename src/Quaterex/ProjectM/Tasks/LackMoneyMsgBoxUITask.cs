using System;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// "Too little gold": recharge runs onLeave (the caller steps aside) and opens the recharge
    /// screen, which runs onRechargeReturn on its way back; close just closes.
    /// </summary>
    public class LackMoneyMsgBoxUITask : SimpleFunctionalDlgUITask
    {
        public LackMoneyMsgBoxUITask()
            : base(typeof(LackMoneyMsgBoxUITask).Name, "LackMoneyMsgBoxUI")
        {
        }

        public void SetupForStart(Action onRechargeReturn, Action onLeave)
        {
            SetupDlg("LackMoneyMsgBox", new string[] { "ButtonRecharge", "ButtonClose" }, null, buttonName =>
            {
                if (buttonName == "ButtonRecharge")
                {
                    onLeave();
                    UITaskManager.Instance.StartUITask<RechargeUITask>(typeof(RechargeUITask).Name, task => task.SetupForStart("Recharge", onRechargeReturn));
                }
            });
        }
    }
}
