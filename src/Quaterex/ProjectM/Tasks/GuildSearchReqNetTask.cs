/*
 * Sends a guild search text and ends on the reply. The text is kept from the constructor and sent
 * as given, empty included, once the ack handler is hooked. OnSearchButtonClick starts this task
 * and switches to the list mode when it ends with success.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Searches guilds by name or id; the guilds found replace the listed ones in GuildCtx.
    /// </summary>
    internal class GuildSearchReqNetTask : NetworkTransactionTask
    {
        private string _strSearch;

        public GuildSearchReqNetTask(string strSearch)
            : base(typeof(GuildSearchReqNetTask).Name, 0, 10f)
        {
            _strSearch = strSearch;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnGuildSearchAck += OnGuildSearchAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnGuildSearchAck -= OnGuildSearchAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnGuildSearchReq(_strSearch);
        }

        private void OnGuildSearchAck(GuildSearchAck ack)
        {
            // Any ack counts as success and its Result is not read, so the screen switches to the
            // list whatever the reply holds.
            isSuccess = true;
            Stop();
        }
    }
}
