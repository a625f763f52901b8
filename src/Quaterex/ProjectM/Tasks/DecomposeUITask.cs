namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The decompose screen, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class DecomposeUITask : ReturnButtonUITask
    {
        public DecomposeUITask()
            : base(typeof(DecomposeUITask).Name)
        {
        }

        public void SetupForStart(bool fromMainScene, string mode)
        {
        }
    }
}
