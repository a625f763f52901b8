/*
 * Fetches gallery information from the server as one network transaction. RegisterNetworkEvent
 * subscribes OnGalleryInfoAck on the player context, and StartNetWorking sends the request. The
 * handler keeps the reply in Msg and stops the task, and UnregisterNetworkEvent removes the
 * subscription.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using Quaterex.ProjectM.UI;
using Quaterex.ProjectM.Protocol;


namespace Quaterex.ProjectM.Tasks
{
    class GalleryInfoReqNetTask : NetworkTransactionTask
    {
        public GalleryInfoReqNetTask()
            : base(typeof(GalleryInfoReqNetTask).Name, 0)
        { }

        protected override void RegisterNetworkEvent()
	    {
	        base.RegisterNetworkEvent();
		    GameClient.instance.playerContext.EventOnGalleryInfoAck += this.OnGalleryInfoAck;
        }

	    protected override void UnregisterNetworkEvent()
	    {
		    GameClient.instance.playerContext.EventOnGalleryInfoAck-= this.OnGalleryInfoAck;
            base.UnregisterNetworkEvent();
	    }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnGalleryInfoReq();
        }

        void OnGalleryInfoAck(GalleryInfoAck ack)
        {
            // Any acknowledgement counts as success, because the reply's contents are not checked
            // here.
            isSuccess = true;
            Msg = ack;
            Stop();
        }

        public GalleryInfoAck Msg
        {
            get;
            set;
        }
    }
}
