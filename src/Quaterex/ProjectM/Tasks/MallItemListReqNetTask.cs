/*
 * Requests the mall list of one MallItemType and ends on the ack for that type. An ack of another
 * type leaves the task waiting, so requests for different types may overlap.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Requests the mall's list of one type; on success PlayerContext holds it (MallItemList or MallGiftList).
    /// </summary>
    class MallItemListReqNetTask : NetworkTransactionTask
    {
        private readonly MallItemType _type;

        public MallItemListReqNetTask(MallItemType type)
            : base(typeof(MallItemListReqNetTask).Name)
        {
            _type = type;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnMallItemListAck += OnMallItemListAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMallItemListAck -= OnMallItemListAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnMallItemListReq(_type);
        }

        private void OnMallItemListAck(MallItemListAck ack)
        {
            // ack.Type is an int, so the enum is cast to compare them. A task for a type whose
            // value is 2 ignores an ack with Type 1 and keeps waiting.
            if (ack.Type != (int)_type)
            {
                return;
            }
            isSuccess = ack.Result == 0;
            Stop();
        }
    }
}
