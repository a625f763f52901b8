using System;
using UnityEngine;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Global exception handler.
    /// </summary>
    public static class GlobalExceptionHandler
    {
        /// <summary>
        /// Sets up the gloabal exception handler.
        /// </summary>
        public static void SetGloablExceptionHandler()
        {
            // Each call adds another subscription, so calling this twice logs each exception
            // twice.
            AppDomain.CurrentDomain.UnhandledException += OnGlobalExceptionThrown;
        }

        private static void OnGlobalExceptionThrown(object sender, UnhandledExceptionEventArgs e)
        {
            Debug.LogError("Unhandled global exception: " + (e.ExceptionObject as Exception).Message);
        }
    }
}
