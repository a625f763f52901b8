/*
 * Sends a list of card instance ids to be sold through the player context and waits for the sell
 * ack. RegisterNetworkEvent subscribes the ack handler and UnregisterNetworkEvent removes it. When
 * the ack arrives, the handler marks success, keeps the message in Msg and stops the task.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    class CardSellNetTask : NetworkTransactionTask
    {
        #region 字段属性

        /// <summary>
        /// Holds the caller's list reference, not a copy, so edits to that list before
        /// StartNetWorking runs change what is sent.
        /// </summary>
        List<ulong> _cardInstanceIdList = null;                       // 卡牌 instance id 列表

        /// <summary>
        /// Stays null until the ack arrives, then holds the received message.
        /// </summary>
        public Quaterex.ProjectM.Protocol.CardSellAck Msg
        {
            get;
            private set;
        }

        #endregion

        #region MonoBehaviour

        #endregion

        #region 方法

        public CardSellNetTask(List<ulong> cardInstanceIdList)
            : base(typeof(CardSellNetTask).Name, 0, 10f)
        {
            _cardInstanceIdList = cardInstanceIdList;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnCardSellAck += new System.Action<Quaterex.ProjectM.Protocol.CardSellAck>(OnCardSellAck);
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnCardSellAck -= new System.Action<Quaterex.ProjectM.Protocol.CardSellAck>(OnCardSellAck);
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnCardSell(_cardInstanceIdList);
        }

        void OnCardSellAck( Quaterex.ProjectM.Protocol.CardSellAck msg)
        {
            // Any ack counts as success here, and the message contents are not checked.
            isSuccess = true;
            Msg = msg;
            Stop();
        }

        #endregion
    }
}
