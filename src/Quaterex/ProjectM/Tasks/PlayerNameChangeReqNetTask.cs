/*
 * Asks the server to rename the player and records the outcome. The constructor keeps the
 * requested name and the needItem flag, and StartNetWorking sends both with the request. The ack
 * handler, subscribed in the register hook, overwrites the name and result from the reply, sets
 * isSuccess and calls Stop.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using Quaterex.ProjectM.UI;
using Quaterex.ProjectM.Protocol;


namespace Quaterex.ProjectM.Tasks
{
    class PlayerNameChangeReqNetTask : NetworkTransactionTask
    {
        public PlayerNameChangeReqNetTask(string newName,bool needItem = true)
            : base(typeof(PlayerNameChangeReqNetTask).Name, 0)
        {
            NewName = newName;
            _needItem = needItem;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnPlayerNameChangeAck += this.OnPlayerNameChangeAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            base.UnregisterNetworkEvent();
            GameClient.instance.playerContext.EventOnPlayerNameChangeAck -= this.OnPlayerNameChangeAck;
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnPlayerNameChangeReq(NewName,_needItem);
        }

        void OnPlayerNameChangeAck(PlayerNameChangeAck ack)
        {
			Msg = ack;
			result = ack.Result;
            // After the ack, NewName holds the name the server sent back rather than the one that
            // was requested.
            NewName = ack.NewName;

            // Only a Result of 0 counts as success. The raw code stays in the public result field
            // for callers.
            isSuccess = ack.Result == 0;

            Stop();
        }

        public PlayerNameChangeAck Msg { get; private set; }
		public int result = 0;
        public string NewName = string.Empty;

        bool _needItem = true;
    }
}
