using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Holds MainSceneUITask's place while MainSceneUITask.cs is out of the build (the main scene is
    /// the next issue): the members LoginTask calls, and a task that runs and shows nothing. The
    /// login ends here. Delete this file when MainSceneUITask.cs comes into the build.
    /// </summary>
    public class MainSceneUITask : Task
    {
        public static bool ReturnToLoginNow { get; set; }

        public MainSceneUITask() : base(typeof(MainSceneUITask).Name, 2)
        {
        }

        public void SetupForStart(bool isFromLogin = false)
        {
        }
    }
}
