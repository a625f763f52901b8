using System.Threading;

/// <summary>
/// The project's own log front: forwards to UnityEngine.Debug, which writes to standard output.
/// </summary>
public static class Debug
{
    public static Thread MainThread { get; set; }

    public static void Log(params object[] args)
    {
        UnityEngine.Debug.Log(string.Concat(args));
    }

    public static void LogError(params object[] args)
    {
        UnityEngine.Debug.LogError(string.Concat(args));
    }

    public static void LogWarning(object message)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    public static void WriteLine(string message)
    {
        UnityEngine.Debug.Log(message);
    }

    public static void WriteLine(string message, string category)
    {
        UnityEngine.Debug.Log(category + ": " + message);
    }

    /// <summary>Each argument is a condition; a false one is logged as an error.</summary>
    public static void Assert(params object[] conditions)
    {
        foreach (object condition in conditions)
        {
            if (condition is bool && !(bool)condition)
            {
                UnityEngine.Debug.LogError("Assertion failed");
            }
        }
    }
}
