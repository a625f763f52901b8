/*
 * Fetches Juxianzhuang activity information from the server as one network transaction. The ack
 * handler is attached in RegisterNetworkEvent and detached in UnregisterNetworkEvent.
 * StartNetWorking sends the request, and the reply is stored in Msg before Stop ends the task.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using Quaterex.ProjectM.UI;
using Quaterex.ProjectM.Protocol;


namespace Quaterex.ProjectM.Tasks
{
    class JuxianzhuangActiveInfoReqNetTask : NetworkTransactionTask
    {
        public JuxianzhuangActiveInfoReqNetTask()
            : base(typeof(JuxianzhuangActiveInfoReqNetTask).Name, 0)
        { }

        protected override void RegisterNetworkEvent()
	    {
	        base.RegisterNetworkEvent();
		    GameClient.instance.playerContext.EventOnJuXianZhuangActiveInfoAck += this.OnJuXianZhuangActiveInfoAck;
        }

	    protected override void UnregisterNetworkEvent()
	    {
            GameClient.instance.playerContext.EventOnJuXianZhuangActiveInfoAck -= this.OnJuXianZhuangActiveInfoAck;
            base.UnregisterNetworkEvent();
	    }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnJuxianzhuangActiveInfoReq();
        }

        void OnJuXianZhuangActiveInfoAck(JuxianzhuangActiveInfoAck ack)
        {
            // Msg is assigned before Stop, so it already holds the reply when the task finishes.
            // isSuccess is set to true for every ack that is handled.
            Msg = ack;
            isSuccess = true;
            Stop();
        }

        public JuxianzhuangActiveInfoAck Msg
        {
            get;
            set;
        }
    }
}
