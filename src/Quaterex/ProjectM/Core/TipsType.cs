namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Kind of a tip; callers also pass it as a number (2 for Error).
    /// </summary>
    public enum TipsType
    {
        Normal = 0,
        Error = 2,
    }
}
