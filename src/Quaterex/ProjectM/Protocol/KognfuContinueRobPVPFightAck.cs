using System;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// The kongfu continuous rob's answer; the sweep result list reads one run's record from it.
    /// </summary>
    [Serializable, ProtoContract(Name = @"KognfuContinueRobPVPFightAck")]
    public class KognfuContinueRobPVPFightAck : IExtensible
    {
        /// <summary>
        /// One rob: its drops, the fragment it took (Num 0 for none) and the random drop picked.
        /// </summary>
        [Serializable, ProtoContract(Name = @"RobResultInfo")]
        public class RobResultInfo : IExtensible
        {
            [ProtoMember(1, Name = @"DropInfo", DataFormat = DataFormat.Default)]
            public ProPVPFightDropInfo DropInfo { get; set; }

            [ProtoMember(2, Name = @"KongfuFragment", DataFormat = DataFormat.Default)]
            public ProDropItemInfo KongfuFragment { get; set; }

            [ProtoMember(3, IsRequired = true, Name = @"RandomDropChooseIndex", DataFormat = DataFormat.TwosComplement)]
            public int RandomDropChooseIndex { get; set; }

            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
