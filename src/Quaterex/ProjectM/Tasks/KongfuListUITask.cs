namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The kongfu list, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class KongfuListUITask : ReturnButtonUITask
    {
        public KongfuListUITask()
            : base(typeof(KongfuListUITask).Name)
        {
        }

        public void SetupForStart(string mode)
        {
        }
    }
}
