/*
 * Asks the server to take the player out of their guild. The request carries no arguments, and the
 * handler is hooked before the send. The ack sets isSuccess from Result and stops the task.
 * GuildUITakHelper.Resign reads isSuccess in its onStop to go back to the list or show a tip.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Leaves the player's guild (a leaving leader ends it); on Result 0 GuildCtx has no guild.
    /// </summary>
    internal class GuildResignReqNetTask : NetworkTransactionTask
    {
        public GuildResignReqNetTask()
            : base(typeof(GuildResignReqNetTask).Name, 0, 10f)
        { }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnGuildResignAck += OnGuildResignAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnGuildResignAck -= OnGuildResignAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnGuildResignReq();
        }

        private void OnGuildResignAck(GuildResignAck ack)
        {
            isSuccess = ack.Result == 0;
            Stop();
        }
    }
}
