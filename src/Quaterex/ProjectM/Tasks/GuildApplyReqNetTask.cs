/*
 * Sends a join request for one guild id and ends when EventOnGuildApplyAck delivers the reply.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Asks to join a guild; on Result 0 the player is a member and GuildCtx holds that guild.
    /// </summary>
    internal class GuildApplyReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Guild id given at construction and sent as is when networking starts; it is not checked
        /// here.
        /// </summary>
        private string _guildId;

        public GuildApplyReqNetTask(string guildId)
            : base(typeof(GuildApplyReqNetTask).Name, 0, 10f)
        {
            _guildId = guildId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnGuildApplyAck += OnGuildApplyAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnGuildApplyAck -= OnGuildApplyAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnGuildApplyReq(_guildId);
        }

        private void OnGuildApplyAck(GuildApplyAck ack)
        {
            // Any nonzero Result is failure; Stop runs either way, after isSuccess is set, so
            // onStop handlers read the final outcome.
            isSuccess = ack.Result == 0;
            Stop();
        }
    }
}
