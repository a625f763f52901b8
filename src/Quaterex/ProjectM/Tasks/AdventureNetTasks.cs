/*
 * Seven request tasks for the adventure mode, each sending one request through
 * GameClient.instance.playerContext and finishing when that context raises the matching ack event.
 * Every task follows the same cycle: RegisterNetworkEvent subscribes its OnAck after the base
 * registration, StartNetWorking sends the request after the base start, OnAck records success and
 * calls Stop, and UnregisterNetworkEvent unsubscribes before the base cleanup. Six of the acks
 * arrive as a bare int result code, while the bonus box ack arrives as a message, which that task
 * keeps in Msg. Index and level arguments are stored at construction and only read when the
 * request goes out.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Fetches the adventure run into PlayerContext.clientAdventrueInfo.
    /// </summary>
    public class AdventrueInfoReqNetTask : NetworkTransactionTask
    {
        public AdventrueInfoReqNetTask()
            : base(typeof(AdventrueInfoReqNetTask).Name, 0)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            // The handler goes on an event of the shared player context, so it must be removed
            // again in UnregisterNetworkEvent; while it stays attached, every later info ack
            // reaches this task.
            GameClient.instance.playerContext.EventOnAdventrueInfoAck += OnAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // Unsubscribing before the base cleanup mirrors RegisterNetworkEvent, which subscribes
            // after the base.
            GameClient.instance.playerContext.EventOnAdventrueInfoAck -= OnAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The reply does not come back as a return value but through EventOnAdventrueInfoAck,
            // which OnAck handles.
            GameClient.instance.playerContext.OnAdventrueInfoReq();
        }

        private void OnAck(int ack)
        {
            // Only result 0 is success; any other code, such as 1, leaves isSuccess false, yet
            // Stop still runs, so the task ends on every ack. isSuccess is set first so onStop
            // handlers read the final value.
            isSuccess = ack == 0;
            Stop();
        }
    }

    /// <summary>
    /// Starts the run, or spends a reborn after a lost fight: roads to choose.
    /// </summary>
    public class AdventureRoadListReqNetTask : NetworkTransactionTask
    {
        public AdventureRoadListReqNetTask()
            : base(typeof(AdventureRoadListReqNetTask).Name, 0)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAdventureRoadListAck += OnAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAdventureRoadListAck -= OnAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // Same flow as the info request: one request out, and one EventOnAdventureRoadListAck
            // back that OnAck turns into isSuccess.
            GameClient.instance.playerContext.OnAdventureRoadListReq();
        }

        private void OnAck(int ack)
        {
            isSuccess = ack == 0;
            Stop();
        }
    }

    /// <summary>
    /// Takes a road; the run's new state tells where it led.
    /// </summary>
    public class AdventureRoadChoooseReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// The road's position among the offered roads, fixed at construction and sent unchanged;
        /// no range check is made here.
        /// </summary>
        private readonly int _index;

        public AdventureRoadChoooseReqNetTask(int index)
            : base(typeof(AdventureRoadChoooseReqNetTask).Name, 0)
        {
            _index = index;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAdventureRoadChoooseAck += OnAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAdventureRoadChoooseAck -= OnAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // _index goes out as given; the ack's result code is the only report of an index the
            // server rejects.
            GameClient.instance.playerContext.OnAdventureRoadChoooseReq(_index);
        }

        private void OnAck(int ack)
        {
            isSuccess = ack == 0;
            Stop();
        }
    }

    /// <summary>
    /// Takes what the won fight or the event gave; RewardItemList holds it.
    /// </summary>
    public class AdventureGetRewardReqNetTask : NetworkTransactionTask
    {
        public AdventureGetRewardReqNetTask()
            : base(typeof(AdventureGetRewardReqNetTask).Name, 0)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAdventureGetRewardAck += OnAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAdventureGetRewardAck -= OnAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // No argument is sent, and nothing of the ack but its result code reaches this task.
            GameClient.instance.playerContext.OnAdventureGetRewardReq();
        }

        private void OnAck(int ack)
        {
            isSuccess = ack == 0;
            Stop();
        }
    }

    /// <summary>
    /// Buys an offered honour buff by index, or skips with int.MaxValue.
    /// </summary>
    public class AdventureHonourExchangeReqNetTask : NetworkTransactionTask
    {
        private readonly int _index;

        public AdventureHonourExchangeReqNetTask(int index)
            : base(typeof(AdventureHonourExchangeReqNetTask).Name, 0)
        {
            _index = index;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAdventureHonourExchangeAck += OnAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAdventureHonourExchangeAck -= OnAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The index is forwarded unchanged, the skip value included; this task treats buying
            // and skipping alike.
            GameClient.instance.playerContext.OnAdventureHonourExchangeReq(_index);
        }

        private void OnAck(int ack)
        {
            isSuccess = ack == 0;
            Stop();
        }
    }

    /// <summary>
    /// Starts the adventure again.
    /// </summary>
    public class AdventureRefreshReqNetTask : NetworkTransactionTask
    {
        public AdventureRefreshReqNetTask()
            : base(typeof(AdventureRefreshReqNetTask).Name, 0)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAdventureRefreshAck += OnAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAdventureRefreshAck -= OnAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnAdventureRefreshReq();
        }

        private void OnAck(int ack)
        {
            isSuccess = ack == 0;
            Stop();
        }
    }

    /// <summary>
    /// Claims a reached special way point's box; Msg.ItemList holds it.
    /// </summary>
    public class AdventureBonusBoxReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// The way point level whose box is claimed, sent unchanged when the request goes out.
        /// </summary>
        private readonly int _level;

        public AdventureBonusBoxReqNetTask(int level)
            : base(typeof(AdventureBonusBoxReqNetTask).Name, 0)
        {
            _level = level;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAdventureBonusBoxAck += OnAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAdventureBonusBoxAck -= OnAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnAdventureBonusBoxReq(_level);
        }

        /// <summary>
        /// Unlike the other adventure tasks, this ack is a message rather than a bare result code.
        /// </summary>
        private void OnAck(AdventureBonusBoxAck ack)
        {
            isSuccess = ack.Result == 0;
            // Msg is set before Stop, so an onStop handler can read the box contents; it is kept
            // on failure too, with its nonzero Result.
            Msg = ack;
            Stop();
        }

        /// <summary>
        /// The ack, null until it arrives.
        /// </summary>
        public AdventureBonusBoxAck Msg { get; private set; }
    }
}
