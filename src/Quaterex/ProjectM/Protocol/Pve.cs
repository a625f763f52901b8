using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// State of one level in a PVE instance; every field is required and is written even at zero or
    /// false.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProPveInstanceLevelInfo")]
    public class ProPveInstanceLevelInfo : IExtensible
    {

        private int _LevelId;
        private bool _IsLock;
        private bool _IsCompleted;
        /// <summary>
        /// Unsigned counters written as TwosComplement are varints; a value above int.MaxValue
        /// still round-trips as uint.
        /// </summary>
        private uint _StarNum;

        private uint _CompletedCountToday;
        private uint _RefreshCountToday;
        private IExtension extensionObject;

        public ProPveInstanceLevelInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties

        [ProtoMember(1, IsRequired = true, Name = @"LevelId", DataFormat = DataFormat.TwosComplement)]
        public int LevelId
        {
            get { return _LevelId; }
            set { _LevelId = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"IsLock", DataFormat = DataFormat.Default)]
        public bool IsLock
        {
            get { return _IsLock; }
            set { _IsLock = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"IsCompleted", DataFormat = DataFormat.Default)]
        public bool IsCompleted
        {
            get { return _IsCompleted; }
            set { _IsCompleted = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"StarNum", DataFormat = DataFormat.TwosComplement)]
        public uint StarNum
        {
            get { return _StarNum; }
            set { _StarNum = value; }
        }

        /// <summary>
        /// CompletedCountToday and RefreshCountToday are per-day counters, as their names state;
        /// the reset rule lives outside this type.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"CompletedCountToday", DataFormat = DataFormat.TwosComplement)]
        public uint CompletedCountToday
        {
            get { return _CompletedCountToday; }
            set { _CompletedCountToday = value; }
        }

        [ProtoMember(6, IsRequired = true, Name = @"RefreshCountToday", DataFormat = DataFormat.TwosComplement)]
        public uint RefreshCountToday
        {
            get { return _RefreshCountToday; }
            set { _RefreshCountToday = value; }
        }
        #endregion
    }


    /// <summary>
    /// One instance holds three separate level lists, each with its own star-bonus field; the tags
    /// alternate list then bonus.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProPveInstanceInfo")]
    public class ProPveInstanceInfo : IExtensible
    {
        private int _InstanceId;
        private bool _IsLock;

        /// <summary>
        /// Each list is created at construction and has no setter, so deserialising adds to it
        /// rather than swapping it.
        /// </summary>
        private readonly List<ProPveInstanceLevelInfo> _EasyLevelInfo = new List<ProPveInstanceLevelInfo>();

        private uint _EasyLevelStarBonusTaken;

        private readonly List<ProPveInstanceLevelInfo> _HardLevelInfo = new List<ProPveInstanceLevelInfo>();

        private uint _HardLevelStarBonusTaken;

        private readonly List<ProPveInstanceLevelInfo> _HellLevelInfo = new List<ProPveInstanceLevelInfo>();

        private uint _HellLevelStarBonusTaken;
        private IExtension extensionObject;

        public ProPveInstanceInfo() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        [ProtoMember(1, IsRequired = true, Name = @"InstanceId", DataFormat = DataFormat.TwosComplement)]
        public int InstanceId
        {
            get { return _InstanceId; }
            set { _InstanceId = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"IsLock", DataFormat = DataFormat.Default)]
        public bool IsLock
        {
            get { return _IsLock; }
            set { _IsLock = value; }
        }

        [ProtoMember(3, Name = @"EasyLevelInfo", DataFormat = DataFormat.Default)]
        public List<ProPveInstanceLevelInfo> EasyLevelInfo
        {
            get { return _EasyLevelInfo; }
        }

        /// <summary>
        /// Each StarBonusTaken is required and paired with the list just before it; keep those
        /// pairs together when adding tags.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"EasyLevelStarBonusTaken", DataFormat = DataFormat.TwosComplement)]
        public uint EasyLevelStarBonusTaken
        {
            get { return _EasyLevelStarBonusTaken; }
            set { _EasyLevelStarBonusTaken = value; }
        }

        [ProtoMember(5, Name = @"HardLevelInfo", DataFormat = DataFormat.Default)]
        public List<ProPveInstanceLevelInfo> HardLevelInfo
        {
            get { return _HardLevelInfo; }
        }

        [ProtoMember(6, IsRequired = true, Name = @"HardLevelStarBonusTaken", DataFormat = DataFormat.TwosComplement)]
        public uint HardLevelStarBonusTaken
        {
            get { return _HardLevelStarBonusTaken; }
            set { _HardLevelStarBonusTaken = value; }
        }

        [ProtoMember(7, Name = @"HellLevelInfo", DataFormat = DataFormat.Default)]
        public List<ProPveInstanceLevelInfo> HellLevelInfo
        {
            get { return _HellLevelInfo; }
        }

        [ProtoMember(8, IsRequired = true, Name = @"HellLevelStarBonusTaken", DataFormat = DataFormat.TwosComplement)]
        public uint HellLevelStarBonusTaken
        {
            get { return _HellLevelStarBonusTaken; }
            set { _HellLevelStarBonusTaken = value; }
        }
        #endregion
    }
}
