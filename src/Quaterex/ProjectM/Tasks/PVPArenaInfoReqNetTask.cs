/*
 * Fetches PVP arena information as one network transaction. The arena-info ack handler is
 * subscribed and unsubscribed through the two register hooks, and StartNetWorking sends the
 * request. The handler stores the reply in Msg and stops the task.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using Quaterex.ProjectM.UI;
using Quaterex.ProjectM.Protocol;


namespace Quaterex.ProjectM.Tasks
{
    class PVPArenaInfoReqNetTask : NetworkTransactionTask
    {
        public PVPArenaInfoReqNetTask()
            : base(typeof(PVPArenaInfoReqNetTask).Name, 0)
        { }

        protected override void RegisterNetworkEvent()
	    {
	        base.RegisterNetworkEvent();
		    GameClient.instance.playerContext.EventOnArenaInfoAck += this.OnArenaInfoAck;
        }

	    protected override void UnregisterNetworkEvent()
	    {
		    GameClient.instance.playerContext.EventOnArenaInfoAck-= this.OnArenaInfoAck;
            base.UnregisterNetworkEvent();
	    }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnArenaInfoReq();
        }

        void OnArenaInfoAck(ArenaInfoAck ack)
        {
            // Success does not depend on the ack's content, so receiving any ArenaInfoAck
            // completes the task as successful.
            isSuccess = true;
            Msg = ack;
            Stop();
        }

        public ArenaInfoAck Msg
        {
            get;
            set;
        }
    }
}
