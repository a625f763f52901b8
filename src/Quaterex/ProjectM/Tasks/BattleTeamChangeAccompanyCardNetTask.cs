/*
 * Runs a request to swap a card in an accompany team as a network transaction. The constructor
 * keeps the team index and the ids of the card taken out and the card put in. StartNetWorking
 * forwards these to the player context. The ack handler turns the returned code into isSuccess and
 * stops the task. The handler is attached when network events are registered and detached when
 * they are unregistered, so acks arriving outside that window are not seen.
 */
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    class BattleTeamChangeAccompanyCardNetTask : NetworkTransactionTask
    {
        #region 字段属性

        int _index;                         // 羁绊队伍 index
        ulong _srcCardInstanceId;                // 换出卡牌 instanceId
        ulong _destCardInstanceId;              // 换入卡牌 instanceId

        #endregion

        #region MonoBehaviour

        #endregion

        #region 方法

        public BattleTeamChangeAccompanyCardNetTask( int index, ulong srcCardInstanceId, ulong destCardInstanceId)
            : base(typeof(BattleTeamChangeAccompanyCardNetTask).Name, 0, 10f)
        {
            _index = index;
            _srcCardInstanceId = srcCardInstanceId;
            _destCardInstanceId = destCardInstanceId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnBattleTeamChangeAccompanyCardAck += new System.Action<int>(OnBattleTeamChangeAccompanyCardAck);
        }

        protected override void UnregisterNetworkEvent()
        {
            // Unsubscribing with a new delegate works because delegate equality compares target
            // and method, not the instance.
            GameClient.instance.playerContext.EventOnBattleTeamChangeAccompanyCardAck -= new System.Action<int>(OnBattleTeamChangeAccompanyCardAck);
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // A negative index wraps when cast to uint, for example -2 becomes 4294967294.
            GameClient.instance.playerContext.OnBattleTeamChangeAccompanyCard( (uint)_index, _srcCardInstanceId, _destCardInstanceId);
        }

        void OnBattleTeamChangeAccompanyCardAck(int ret)
        {
            // A non-zero return code leaves isSuccess false.
            isSuccess = (ret == 0);
            Stop();
        }

        #endregion
    }
}
