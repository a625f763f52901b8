/*
 * Requests the player's sign-in information and completes when the reply arrives. StartNetWorking
 * sends the request through OnSignInReq. The handler subscribed in RegisterNetworkEvent then marks
 * the task successful and stops it.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using Quaterex.ProjectM.UI;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class PlayerSignInfoReqNetTask : NetworkTransactionTask
    {
        public PlayerSignInfoReqNetTask() : base(typeof(PlayerSignInfoReqNetTask).Name, 0)
        {}

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSignInInfoAck += OnSignInInfoAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            base.UnregisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSignInInfoAck-= this.OnSignInInfoAck;
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnSignInReq();
        }

        private void OnSignInInfoAck(PlayerSignInfoAck ack)
        {
            // The ack is neither stored nor inspected, so any reply at all counts as success.
            isSuccess = true;
            Stop();
        }
    }
}
