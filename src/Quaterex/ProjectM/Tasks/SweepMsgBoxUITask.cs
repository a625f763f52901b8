using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The sweep result as the levels screen starts it: PveInstanceLeveSweepResultUITask under the
    /// name its caller uses.
    /// </summary>
    public class SweepMsgBoxUITask : PveInstanceLeveSweepResultUITask
    {
        public void SetupForStartForPveBattle(List<ProFightDropInfo> fightInfoList, string levelName, string srcTaskName, Action onTaskEndAction)
        {
            SetupForStart(fightInfoList, levelName, srcTaskName, onTaskEndAction);
        }
    }
}
