namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Kind of a tip.
    /// </summary>
    public enum TipsType
    {
        Normal = 0,
        Error = 2,
    }
}
