/*
 * Sends one promotion or dismissal for a guild member and waits for the answer. The five
 * constructor values are stored, then passed unchanged and in the same order to the request once
 * the ack handler is hooked. The ack sets isSuccess and stops the task, after which the hook is
 * removed.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Makes a member leader, vice leader or staff, or fires them; on Result 0 GuildCtx holds the
    /// guild as changed.
    /// </summary>
    internal class GuildPromotionReqNetTask : NetworkTransactionTask
    {
        private string _memberUserId;
        private bool _setCEO;
        private bool _setVP;
        private bool _setStaff;
        private bool _fire;

        public GuildPromotionReqNetTask(string memberUserId, bool setCEO, bool setVP, bool setStaff, bool fire)
            : base(typeof(GuildPromotionReqNetTask).Name, 0, 10f)
        {
            _memberUserId = memberUserId;
            _setCEO = setCEO;
            _setVP = setVP;
            _setStaff = setStaff;
            _fire = fire;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnGuildPromotionAck += OnGuildPromotionAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // Removes the handler before the base teardown, the reverse of the order in
            // RegisterNetworkEvent.
            GameClient.instance.playerContext.EventOnGuildPromotionAck -= OnGuildPromotionAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnGuildPromotionReq(_memberUserId, _setCEO, _setVP, _setStaff, _fire);
        }

        private void OnGuildPromotionAck(GuildPromotionAck ack)
        {
            // Only a Result of 0 counts; any other value ends the task with isSuccess false.
            isSuccess = ack.Result == 0;
            Stop();
        }
    }
}
