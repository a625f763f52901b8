namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Life of a task: Init until Start, Running while ticked, Paused between Pause and Resume, Stopped at the end.
    /// </summary>
    public enum TaskState
    {
        Init,
        Running,
        Paused,
        Stopped,
    }
}
