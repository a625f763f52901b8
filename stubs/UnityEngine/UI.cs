// Stand-in for Unity's UI module: the namespace UnityEngine.UI, which a client file imports and uses nothing of.
namespace UnityEngine.UI
{
    internal static class Module
    {
    }
}
