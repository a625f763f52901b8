namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The game activity screen, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class GameActivityUITask : ReturnButtonUITask
    {
        public GameActivityUITask()
            : base(typeof(GameActivityUITask).Name)
        {
        }

        public void SetupForStartByCustomTabType(GameActivityUIController.ActivityType tabType)
        {
        }
    }
}
