using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The arena, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class PvpArenaUITask : ReturnButtonUITask
    {
        public PvpArenaUITask()
            : base(typeof(PvpArenaUITask).Name)
        {
        }

        public void SetupForStart(ArenaInfoAck arenaInfo)
        {
        }
    }
}
