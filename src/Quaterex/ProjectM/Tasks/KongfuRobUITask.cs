using System.Collections.Generic;
using System;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The kongfu robbery screen, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class KongfuRobUITask : ReturnButtonUITask
    {
        public KongfuRobUITask()
            : base(typeof(KongfuRobUITask).Name)
        {
        }

        public void SetupForStartWithNewReturnAction(List<ProDropItemInfo> kongfuFragmentList, DateTime avoidBattleEndTime, Action onReturn)
        {
            _onReturn = onReturn;
        }
    }
}
