/*
 * Sends one guide step to the server and waits for the acknowledgement. The ack handler is added
 * with the base's network events and removed with them. Starting the network work sends the step
 * given to the constructor, and the ack sets isSuccess and stops the task.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Reports a finished user-guide step; Result 0 is success, and the server's step is then the
    /// player's.
    /// </summary>
    class UserGuideReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// The step to send; fixed for the task's life.
        /// </summary>
        private readonly int _step;

        public UserGuideReqNetTask(int step)
            : base(typeof(UserGuideReqNetTask).Name)
        {
            _step = step;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnUserGuideAck += OnUserGuideAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnUserGuideAck -= OnUserGuideAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnUserGuideReq(_step);
        }

        private void OnUserGuideAck(UserGuideAck ack)
        {
            // Any non-zero Result marks failure; the task stops either way.
            isSuccess = ack.Result == 0;
            Stop();
        }
    }
}
