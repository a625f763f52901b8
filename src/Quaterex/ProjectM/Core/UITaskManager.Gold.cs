using System;
using Quaterex.ProjectM.Tasks;

namespace Quaterex.ProjectM.Core
{
    public partial class UITaskManager
    {
        /// <summary>
        /// True when the player has that much gold. Else the lack-of-gold box opens: its recharge
        /// button pauses the caller's screen, and onFail brings it back after the recharge screen.
        /// </summary>
        public static bool CheckGold(int gold, UITaskBase from, Action onFail)
        {
            if (GameClient.instance.playerContext.goldMoney >= gold)
            {
                return true;
            }
            Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, task => task.SetupForStart(onFail, from.Pause));
            return false;
        }
    }
}
