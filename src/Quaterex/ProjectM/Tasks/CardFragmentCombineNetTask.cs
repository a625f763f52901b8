/*
 * Asks the server, through the player context, to combine fragments into the card with the stored
 * id. The task then waits for a payload-free ack. The ack handler is subscribed during
 * RegisterNetworkEvent and removed during UnregisterNetworkEvent. On arrival it marks the task
 * successful and stops it.
 */
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    class CardFragmentCombineNetTask : NetworkTransactionTask
    {
        #region 字段属性

        int _cardId;            // 卡牌 id

        #endregion

        #region MonoBehaviour

        #endregion

        #region 方法

        public CardFragmentCombineNetTask(int cardId)
            : base(typeof(CardFragmentCombineNetTask).Name, 0, 10f)
        {
            _cardId = cardId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnCardFragmentCombineAck += new System.Action(OnCardFragmentCombineAck);
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnCardFragmentCombineAck -= new System.Action(OnCardFragmentCombineAck);
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnCardFragmentCombine(_cardId);
        }

        /// <summary>
        /// The ack carries no result code, so its arrival alone is taken as success.
        /// </summary>
        void OnCardFragmentCombineAck()
        {
            isSuccess = true;
            Stop();
        }

        #endregion
    }
}
