/*
 * Wraps five request and acknowledgement exchanges with the player context as tasks. Each class
 * subscribes its handler to a playerContext ack event in RegisterNetworkEvent, sends the matching
 * request in StartNetWorking, and in the handler records the outcome and calls Stop. Subscription
 * follows the base call and removal comes before it, so the handler is attached after the base
 * task's own registration and detached before the base teardown. Callers read isSuccess, plus any
 * Result or Msg, once the task has stopped.
 */
using System.Collections.Generic;
using Quaterex;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.SDK;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Any SFExpressInfoAck counts as success: the handler reads nothing from the ack, so the
    /// reply's content is left to whatever else listens on playerContext.
    /// </summary>
    class SFExpressInfoNetTask : NetworkTransactionTask
    {

        public SFExpressInfoNetTask()
            : base(typeof(SFExpressInfoNetTask).Name) { }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSFExpressInfoAck += OnSFExpressInfoAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnSFExpressInfoAck -= OnSFExpressInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The request carries no arguments, so the same task can be started again without any
            // setup.
            GameClient.instance.playerContext.OnSFExpressInfoReq();
        }

        private void OnSFExpressInfoAck(SFExpressInfoAck ack)
        {
            isSuccess = true;
            this.Stop();
        }
    }

    class SFExpressTaskListNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// The constructor sets this index and StartNetWorking sends it. Because the setter is
        /// public, a value assigned before the task starts replaces the constructor's.
        /// </summary>
        public int _InfoIndex { get; set; }
        public SFExpressTaskListNetTask(int index)
            : base(typeof(SFExpressTaskListNetTask).Name)
        {
            _InfoIndex = index;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSFExpressTaskListAck += OnSFExpressTaskListAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnSFExpressTaskListAck -= OnSFExpressTaskListAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnSFExpressTaskListReq(_InfoIndex);
        }

        private void OnSFExpressTaskListAck(SFExpressTaskListAck ack)
        {
            // As with the info task, receiving the ack is enough for success; the ack's fields are
            // not checked here.
            isSuccess = true;
            this.Stop();
        }
    }

    class SFExpressTaskSlotStartNetTask : NetworkTransactionTask
    {
        public int InfoIndex { get; set; }
        public int TaskId { get; set; }
        /// <summary>
        /// The constructor stores the caller's list reference rather than a copy, so changes the
        /// caller makes to that list before StartNetWorking appear in the request.
        /// </summary>
        public List<ulong> CardInsId { get; set; }

        public int Result;

        public SFExpressTaskSlotStartNetTask(int index, int taskLId, List<ulong> cardInsId)
            : base(typeof(SFExpressTaskSlotStartNetTask).Name)
        {
            InfoIndex = index;
            TaskId = taskLId;
            CardInsId = cardInsId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSFExpressTaskSlotStartAck += OnSFExpressTaskSlotStartAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnSFExpressTaskSlotStartAck -= OnSFExpressTaskSlotStartAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnSFExpressTaskSlotStartReq(InfoIndex, TaskId, CardInsId);
        }

        private void OnSFExpressTaskSlotStartAck(SFExpressTaskSlotStartAck ack)
        {
            // Success means ack.Result is exactly 0. Any other value is kept in Result for the
            // caller to interpret, for example a reply of 3 leaves isSuccess false and Result 3.
            isSuccess = ack.Result == 0;
            Result = ack.Result;
            this.Stop();
        }
    }

    class SFExpressTaskSlotEndNetTask : NetworkTransactionTask
    {
        public int InfoIndex { get; set; }

        public int Result;
        /// <summary>
        /// Holds the whole end ack so callers can read more than Result. It stays null until an ack
        /// arrives.
        /// </summary>
        public SFExpressTaskSlotEndAck Msg;

        public SFExpressTaskSlotEndNetTask(int index)
            : base(typeof(SFExpressTaskSlotEndNetTask).Name)
        {
            InfoIndex = index;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSFExpressTaskSlotEndAck += OnSFExpressTaskSlotEndAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnSFExpressTaskSlotEndAck -= OnSFExpressTaskSlotEndAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnSFExpressTaskSlotEndReq(InfoIndex);
        }

        private void OnSFExpressTaskSlotEndAck(SFExpressTaskSlotEndAck ack)
        {
            // The success rule is the same as for slot start: only a Result of 0 sets isSuccess,
            // and the ack is stored whatever its Result.
            isSuccess = ack.Result == 0;
            this.Result = ack.Result;
            this.Msg = ack;
            this.Stop();
        }
    }

    class SFExpressTaskRefreshNetTask : NetworkTransactionTask
    {
        public bool IsGoldRefresh;
        /// <summary>
        /// Starts at -100 and changes only when an ack is handled. A caller that reads it after a
        /// stop without a reply therefore sees -100, not 0, which the ack uses for success.
        /// </summary>
        public int Result = -100;

        public SFExpressTaskRefreshNetTask(bool isGoldRefresh)
            : base(typeof(SFExpressTaskRefreshNetTask).Name)
        {
            IsGoldRefresh = isGoldRefresh;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSFExpressRefreshAck += OnSFExpressRefreshAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnSFExpressRefreshAck -= OnSFExpressRefreshAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The flag is sent to the server unchanged; this task does not check it locally.
            GameClient.instance.playerContext.OnSFExpressRefreshReq(IsGoldRefresh);
        }

        private void OnSFExpressRefreshAck(SFExpressRefreshAck ack)
        {
            isSuccess = ack.Result == 0;
            Result = ack.Result;
            this.Stop();
        }
    }
}
