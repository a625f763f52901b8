// Stand-in for the native side of the platform SDKs (Common.ToolSDK): their answers reach the game as UnitySendMessage does.
using System;
using System.Reflection;
using UnityEngine;

namespace Common.ToolSDK
{
    public static class NativeCallback
    {
        /// <summary>
        /// Calls the method of that name, taking these arguments, on every active behaviour that has one (the
        /// provider the SDK was given as its listener).
        /// </summary>
        public static void Send(string method, params object[] args)
        {
            Type[] types = Array.ConvertAll(args, a => a.GetType());
            foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            {
                MethodInfo m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
                if (m != null)
                {
                    m.Invoke(behaviour, args);
                }
            }
        }
    }
}
