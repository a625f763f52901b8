/*
 * Holds the battle record that PveBattleEndReq sends: a required result and the list of player
 * input commands. The commands keep their order, because protobuf keeps repeated fields in the
 * order they were written.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    [Serializable, ProtoContract(Name = @"ProPveBattleSimCtx")]
    public class ProPveBattleSimCtx : IExtensible
    {
        private int _Result;

        /// <summary>
        /// Never null; decoding appends each ProPlayerInputCmd in wire order.
        /// </summary>
        private readonly List<ProPlayerInputCmd> _PlayerInput = new List<ProPlayerInputCmd>();
        private IExtension extensionObject;

        public ProPveBattleSimCtx() { }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Public Properties
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        [ProtoMember(2, Name = @"PlayerInput", DataFormat = DataFormat.Default)]
        public List<ProPlayerInputCmd> PlayerInput
        {
            get { return _PlayerInput; }
        }

        #endregion
    }
}
