using System;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The sign-in screen, as far as this version holds it: its layer and the way back.
    /// </summary>
    public class SignInUITask : ReturnButtonUITask
    {
        public SignInUITask()
            : base(typeof(SignInUITask).Name)
        {
        }

        /// <summary>
        /// The sign-in state changed (no sign-in request is sent by this version's screen).
        /// </summary>
#pragma warning disable 67
        public event Action EventOnSignInStateUpdate;
#pragma warning restore 67
    }
}
