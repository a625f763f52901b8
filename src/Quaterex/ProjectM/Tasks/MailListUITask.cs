namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The mail list, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class MailListUITask : ReturnButtonUITask
    {
        public MailListUITask()
            : base(typeof(MailListUITask).Name)
        {
        }
    }
}
