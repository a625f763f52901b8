using System;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The active instance screen, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class ChuangWangBaoZangUITask : ReturnButtonUITask
    {
        public ChuangWangBaoZangUITask()
            : base(typeof(ChuangWangBaoZangUITask).Name)
        {
        }

        public void SetupForStart(ActiveInstanceAck instanceInfo, Action onReturn)
        {
            _onReturn = onReturn;
        }
    }
}
