/*
 * Wraps seven PVE and item requests as network transactions, all built the same way. The
 * constructor keeps the request fields, and registration hooks the matching ack event of the
 * player context. Starting sends the request through the player context. The ack handler sets
 * isSuccess from a zero Result, keeps the ack where the class has a Msg property, and stops the
 * task. The ack is not matched against the request's fields, so any ack of that type that arrives
 * while the task is registered ends it. Two of the tasks keep no ack, only the success flag.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Asks to start a level's battle (or the adventure's fight); Msg.RandomSeed seeds it.
    /// </summary>
    public class PveBattleStartReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Request fields, fixed at construction and sent unchanged by StartNetWorking.
        /// </summary>
        private readonly int _instanceId;
        private readonly int _difficulty;
        private readonly int _levelId;
        private readonly bool _isAdventure;

        public PveBattleStartReqNetTask(int instanceId, int difficulty, int levelId, bool isAdventure)
            : base(typeof(PveBattleStartReqNetTask).Name, 0)
        {
            _instanceId = instanceId;
            _difficulty = difficulty;
            _levelId = levelId;
            _isAdventure = isAdventure;
        }

        protected override void RegisterNetworkEvent()
        {
            // The base registers first and this handler after; UnregisterNetworkEvent removes them
            // in the reverse order.
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnPveBattleStartAck += OnAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // The handler is removed before the base's unregistration, mirroring
            // RegisterNetworkEvent, so OnAck is no longer invoked once the task is torn down.
            GameClient.instance.playerContext.EventOnPveBattleStartAck -= OnAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The four fields go out as given; difficulty stays a plain int here, unlike the enum
            // that the sweep and star bonus requests take.
            GameClient.instance.playerContext.OnPveBattleStartReq(_instanceId, _difficulty, _levelId, _isAdventure);
        }

        private void OnAck(PveBattleStartAck ack)
        {
            // isSuccess and Msg are set before Stop, so onStop handlers can read both. Any nonzero
            // Result counts as failure (0 succeeds, 3 fails), and Msg is kept on failure too.
            isSuccess = ack.Result == 0;
            Msg = ack;
            // Stop ends the transaction here; nothing else in this task stops it once the ack has
            // come.
            Stop();
        }

        /// <summary>
        /// The ack, null until it arrives.
        /// </summary>
        public PveBattleStartAck Msg { get; private set; }
    }

    /// <summary>
    /// Sends the battle's record; the server updates the level (or the adventure) from it.
    /// </summary>
    public class PveBattleEndReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// The finished battle's simulation context, sent as given when networking starts.
        /// </summary>
        private readonly ProPveBattleSimCtx _simCtx;

        public PveBattleEndReqNetTask(ProPveBattleSimCtx simCtx)
            : base(typeof(PveBattleEndReqNetTask).Name, 0)
        {
            _simCtx = simCtx;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnPveBattleEndAck += OnAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnPveBattleEndAck -= OnAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnPveBattleEndReq(_simCtx);
        }

        private void OnAck(PveBattleEndAck ack)
        {
            // The end ack is kept whether or not it succeeded, so a caller can still read its
            // Result after a failure.
            isSuccess = ack.Result == 0;
            Msg = ack;
            Stop();
        }

        /// <summary>
        /// The ack, null until it arrives.
        /// </summary>
        public PveBattleEndAck Msg { get; private set; }
    }

    /// <summary>
    /// Sweeps a completed level count times; Msg.DropInfo holds one record per run.
    /// </summary>
    public class InstanceSweepReqNetTask : NetworkTransactionTask
    {
        private readonly int _instanceId;
        /// <summary>
        /// Difficulty is an InstanceDifficultType here and in the star bonus request, while the
        /// start request takes an int and the refresh request a uint.
        /// </summary>
        private readonly InstanceDifficultType _difficulty;
        private readonly int _levelId;
        private readonly int _count;

        public InstanceSweepReqNetTask(int instanceId, InstanceDifficultType difficulty, int levelId, int count)
            : base(typeof(InstanceSweepReqNetTask).Name, 0)
        {
            _instanceId = instanceId;
            _difficulty = difficulty;
            _levelId = levelId;
            _count = count;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnInstanceSweepAck += OnAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnInstanceSweepAck -= OnAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnInstanceSweepReq(_instanceId, _difficulty, _levelId, _count);
        }

        private void OnAck(InstanceSweepAck ack)
        {
            isSuccess = ack.Result == 0;
            Msg = ack;
            // The sweep ack carries the drops, so it is stored before Stop for the stop handlers
            // to read.
            Stop();
        }

        /// <summary>
        /// The ack, null until it arrives.
        /// </summary>
        public InstanceSweepAck Msg { get; private set; }
    }

    /// <summary>
    /// Buys back today's attempts of a level.
    /// </summary>
    public class InstanceChallengeRefreshReqNetTask : NetworkTransactionTask
    {
        private readonly int _instanceId;
        /// <summary>
        /// A uint, unlike the other requests' difficulty, passed to the player context without
        /// conversion.
        /// </summary>
        private readonly uint _difficulty;
        private readonly int _levelId;

        public InstanceChallengeRefreshReqNetTask(int instanceId, uint difficulty, int levelId)
            : base(typeof(InstanceChallengeRefreshReqNetTask).Name, 0)
        {
            _instanceId = instanceId;
            _difficulty = difficulty;
            _levelId = levelId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnInstanceChallengeRefreshAck += OnAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnInstanceChallengeRefreshAck -= OnAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnInstanceChallengeRefreshReq(_instanceId, _difficulty, _levelId);
        }

        private void OnAck(InstanceChallengeRefreshAck ack)
        {
            // Only the success flag is kept; the ack itself is dropped, so callers learn only
            // whether Result was zero.
            isSuccess = ack.Result == 0;
            Stop();
        }
    }

    /// <summary>
    /// Buys strength or energy with gold.
    /// </summary>
    public class StrengthEnergySupplementReqNetTask : NetworkTransactionTask
    {
        private readonly bool _isStrength;
        /// <summary>
        /// Both flags are sent as given; nothing in this task requires exactly one of them to be
        /// set.
        /// </summary>
        private readonly bool _isEnergy;

        public StrengthEnergySupplementReqNetTask(bool isStrength, bool isEnergy)
            : base(typeof(StrengthEnergySupplementReqNetTask).Name, 0)
        {
            _isStrength = isStrength;
            _isEnergy = isEnergy;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnStrengthEnergySupplementAck += OnAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnStrengthEnergySupplementAck -= OnAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnStrengthEnergySupplementReq(_isStrength, _isEnergy);
        }

        private void OnAck(StrengthEnergySupplementAck ack)
        {
            // As with the refresh request, no ack is kept; the caller sees only isSuccess.
            isSuccess = ack.Result == 0;
            Stop();
        }
    }

    /// <summary>
    /// Uses count of an owned item; Msg.ItemList holds what it gave.
    /// </summary>
    public class ItemUseNetTask : NetworkTransactionTask
    {
        private readonly int _itemId;
        private readonly int _count;

        /// <summary>
        /// Only the item's id is kept, read at construction, so item must not be null, and later
        /// changes to that ClientItemInfo do not reach the request.
        /// </summary>
        public ItemUseNetTask(ClientItemInfo item, int count)
            : base(typeof(ItemUseNetTask).Name, 0)
        {
            _itemId = item.ItemId;
            _count = count;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnItemUseAck += OnAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnItemUseAck -= OnAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnItemUseReq(_itemId, _count);
        }

        private void OnAck(ItemUseAck ack)
        {
            isSuccess = ack.Result == 0;
            Msg = ack;
            Stop();
        }

        /// <summary>
        /// The ack, null until it arrives.
        /// </summary>
        public ItemUseAck Msg { get; private set; }
    }

    /// <summary>
    /// Claims a difficulty's star box; Msg.ItemList holds its contents.
    /// </summary>
    public class PveInstanceStarBonusReqNetTask : NetworkTransactionTask
    {
        private readonly int _instanceId;
        private readonly InstanceDifficultType _difficulty;
        /// <summary>
        /// Which of the difficulty's star boxes to claim, sent as given.
        /// </summary>
        private readonly int _boxIndex;

        public PveInstanceStarBonusReqNetTask(int instanceId, InstanceDifficultType difficulty, int boxIndex)
            : base(typeof(PveInstanceStarBonusReqNetTask).Name, 0)
        {
            _instanceId = instanceId;
            _difficulty = difficulty;
            _boxIndex = boxIndex;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnPveInstanceStarBonusAck += OnAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnPveInstanceStarBonusAck -= OnAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnPveInstanceStarBonusReq(_instanceId, _difficulty, _boxIndex);
        }

        private void OnAck(PveInstanceStarBonusAck ack)
        {
            isSuccess = ack.Result == 0;
            // Stored before Stop, so a caller's onStop handler can read the box contents from Msg.
            Msg = ack;
            Stop();
        }

        /// <summary>
        /// The ack, null until it arrives.
        /// </summary>
        public PveInstanceStarBonusAck Msg { get; private set; }
    }
}
