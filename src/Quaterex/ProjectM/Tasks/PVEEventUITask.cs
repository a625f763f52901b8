using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The Juxianzhuang event screen, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class PVEEventUITask : ReturnButtonUITask
    {
        public PVEEventUITask()
            : base(typeof(PVEEventUITask).Name)
        {
        }

        public void SetupForStart(JuxianzhuangActiveInfoAck activeInfo)
        {
        }
    }
}
