namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// A screen task with a loading screen, as UITaskBaseWithLoading.
    /// </summary>
    public class PipePoweredUITaskBase : UITaskBaseWithLoading
    {
        public PipePoweredUITaskBase(string name)
            : base(name)
        {
        }
    }
}
