using System;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The dao chang screen, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class DaoChangUITask : ReturnButtonUITask
    {
        public DaoChangUITask()
            : base(typeof(DaoChangUITask).Name)
        {
        }

        public void SetupForStart(DaoChangActivityState activityState, Action onReturn)
        {
            _onReturn = onReturn;
        }
    }
}
