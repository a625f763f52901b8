/*
 * Requests the card soul shop list and ends once any shop list reply arrives. The reply itself is
 * not stored, so callers learn only that the exchange finished.
 */
using Quaterex.ProjectM.Core;

using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 卡魂商店列表请求
    /// </summary>
    class CardSoulShopListReqNetTask : NetworkTransactionTask
    {
        public CardSoulShopListReqNetTask()
            : base(typeof(CardSoulShopListReqNetTask).Name)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            Quaterex.ProjectM.Core.GameClient.instance.playerContext.EventOnShopListAck += OnShopListAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            Quaterex.ProjectM.Core.GameClient.instance.playerContext.EventOnShopListAck -= OnShopListAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            Quaterex.ProjectM.Core.GameClient.instance.playerContext.OnCardSoulShopListReq();
        }

        void OnShopListAck(ShopListAck msg)
        {
            this.isSuccess = (msg.FreeRefreshNum == 0);
            // The final value is true for every reply, whatever FreeRefreshNum holds, and no
            // result code is checked.
            this.isSuccess = true;

            Stop();
        }
    }
}
