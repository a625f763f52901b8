/*
 * Requests the reward for one daily task and keeps the server's reply. RegisterNetworkEvent
 * subscribes the ack handler and UnregisterNetworkEvent removes it, mirroring the base calls.
 * StartNetWorking sends the task type as an int. The handler stores the reply, sets isSuccess and
 * calls Stop.
 */
#region using

using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.UI;

#endregion

namespace Quaterex.ProjectM.Tasks
{
    internal class DailyTaskSingleRewardReqNetTask : NetworkTransactionTask
    {
        public DailyTaskSingleRewardReqNetTask(Config.DailyTaskType _type)
            : base(typeof(DailyTaskSingleRewardReqNetTask).Name, 0)
        {
            taskType = _type;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            Core.GameClient.instance.playerContext.EventOnDailyTaskSingleRewardAck += OnDailyTaskSingleRewardAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            Core.GameClient.instance.playerContext.EventOnDailyTaskSingleRewardAck -= OnDailyTaskSingleRewardAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            Core.GameClient.instance.playerContext.OnDailyTaskSingleRewardReq((int)taskType);
        }

        void OnDailyTaskSingleRewardAck(DailyTaskSingleRewardAck msg)
        {
            Msg = msg;
            // Only a Result of 0 counts as success. With a Result of 3, isSuccess is false but Msg
            // still holds the reply for callers to inspect.
            isSuccess = msg.Result == 0;
            Stop();
        }

        public DailyTaskSingleRewardAck Msg { get; private set; }
        private Config.DailyTaskType taskType;
    }
}
