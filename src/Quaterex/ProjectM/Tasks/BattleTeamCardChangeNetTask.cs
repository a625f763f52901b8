/*
 * Runs a request to swap one card in a battle team as a network transaction. The constructor
 * stores the team index and the outgoing and incoming card instance ids. StartNetWorking sends
 * them through the player context, and the ack handler records the outcome and stops the task. The
 * handler is attached in RegisterNetworkEvent and detached in UnregisterNetworkEvent, so it reacts
 * to acks only while it is registered.
 */
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    class BattleTeamCardChangeNetTask : NetworkTransactionTask
    {
        #region 字段属性

        int _index;                         // team index
        ulong _srcCardInstanceId;           // 换出卡牌 instanceId
        ulong _destCardInstanceId;          // 换入卡牌 instanceId

        public int iResult;

        #endregion

        #region MonoBehaviour

        #endregion

        #region 方法

        public BattleTeamCardChangeNetTask(int index, ulong srcCardInstanceId, ulong destCardInstanceId)
            : base(typeof(BattleTeamCardChangeNetTask).Name, 0, 10f)
        {
            _index = index;
            _srcCardInstanceId = srcCardInstanceId;
            _destCardInstanceId = destCardInstanceId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnBattleTeamChangeCardAck += new System.Action<int>(OnBattleTeamChangeCardAck);
        }

        protected override void UnregisterNetworkEvent()
        {
            // A new delegate instance still removes the handler added earlier, because delegates
            // compare equal by target and method.
            GameClient.instance.playerContext.EventOnBattleTeamChangeCardAck -= new System.Action<int>(OnBattleTeamChangeCardAck);
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The cast wraps a negative index, so -1 would be sent as 4294967295.
            GameClient.instance.playerContext.OnBattleTeamChangeCard((uint)_index, _srcCardInstanceId, _destCardInstanceId);
        }

        void OnBattleTeamChangeCardAck(int ret)
        {
            // Only result code 0 counts as success, and any other code marks failure.
            isSuccess = (ret == 0);
            Stop();
        }

        #endregion
    }
}
