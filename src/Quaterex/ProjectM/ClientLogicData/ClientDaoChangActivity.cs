using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.ClientLogicData
{
    /// <summary>
    /// The dao chang activity as the player sees it: its phase and whether the player has applied.
    /// </summary>
    public class ClientDaoChangActivity
    {
        public DaoChangActivityState State { get; set; }

        public bool ApplicationFinished { get; set; }
    }
}
