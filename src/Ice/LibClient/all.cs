/*
 * Implements a polled TCP client connection, the byte buffer that collects its received data, and
 * game data objects that work out stat bonuses from configuration records. Connection.Initialize
 * starts a background connect; when it succeeds, receives are chained, incoming bytes are appended
 * to a MessageBlock, and ProtoHelper decodes whole messages from it into a queue. Connection
 * events (ready, failure, break, send or receive failure) are queued as message objects alongside
 * decoded data, so the caller learns everything by polling GetMessage. BufInfo, EquipInfo and
 * KongfuInfo each load their configuration record in the constructor and throw
 * InvalidConfIdException when a required record is missing.
 */
namespace Ice.LibClient
{
    using Ice.LibClient.Protocol;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;

    /// <summary>
    /// State changes and received data reach the caller only as objects in RecvQueue, so the owner
    /// must keep calling GetMessage to see progress, errors and disconnects.
    /// </summary>
    public class Connection
    {
        private ConnectionState _state;
        private object _lockState;
        private string _remoteAddress;
        private int _remotePort;
        /// <summary>
        /// Delegate to BuildPeer, run with BeginInvoke so the blocking Connect happens off the
        /// caller's thread; ContinueAfterConn later calls EndInvoke on it.
        /// </summary>
        private ConnectProcess _connectProc;
        /// <summary>
        /// Shared by the socket callbacks and the polling caller; every access outside Initialize
        /// takes a lock on the queue itself. That same lock also guards the ESTABLISHED-to-CLOSED
        /// change in the receive and send callbacks.
        /// </summary>
        private Queue<object> RecvQueue = new Queue<object>();
        /// <summary>
        /// Guards creating, replacing and closing Peer, so Close, Shutdown and BuildPeer cannot
        /// work on the socket at the same moment.
        /// </summary>
        private object _lockPeer = new object();

        public Connection(IProtoProvider provider)
        {
            this._lockState = new object();
            this.State = ConnectionState.NONE;
            this.Provider = provider;
            this._connectProc = new ConnectProcess(this.BuildPeer);
            this.Peer = null;
        }

        /// <summary>
        /// Closes and drops the socket and returns State to NONE so that Initialize can run again.
        /// Exceptions are caught and written out, so Close does not throw to its caller.
        /// </summary>
        public void Close()
        {
            try
            {
                lock (this._lockPeer)
                {
                    if (this.Peer != null)
                    {
                        this.Peer.Close();
                    }
                    this.Peer = null;
                }
                this.State = ConnectionState.NONE;
            }
            catch (Exception exception)
            {
                string message = string.Format("{0}:{1}", exception.GetType().ToString(), exception.Message);
                Debug.WriteLine(message);
            }
        }

        /// <summary>
        /// Runs on the delegate's worker thread and returns whether a connected socket exists
        /// afterwards. An already connected Peer is reused and returns true. Every failure path
        /// returns false instead of throwing, and ContinueAfterConn turns a false result into a
        /// failure message.
        /// </summary>
        private bool BuildPeer(string remoteAddress, int remotePort)
        {
            lock (this._lockPeer)
            {
                if ((this.Peer != null) && this.Peer.Connected)
                {
                    return true;
                }
                try
                {
                    IPAddress address;
                    Socket peer = null;
                    // Only literal IP addresses are accepted; a host name fails TryParse and the
                    // method returns false without any lookup.
                    if (IPAddress.TryParse(remoteAddress, out address))
                    {
                        IPEndPoint endPoint = new IPEndPoint(address, remotePort);
                        // Both enums format this member as the same name, so the check rejects
                        // IPv6 addresses; the socket below is always IPv4.
                        if (address.AddressFamily.ToString() == ProtocolFamily.InterNetworkV6.ToString())
                        {
                            return false;
                        }
                        peer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        try
                        {
                            peer.Connect(endPoint);
                        }
                        catch (SocketException)
                        {
                            return false;
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                        if (peer.Connected)
                        {
                            this.Remote = endPoint;
                            this.Peer = peer;
                            // Overwrites the caller's string with the parsed address's formatted
                            // form.
                            this._remoteAddress = address.ToString();
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Completion callback for the background connect. On success it starts the first receive
        /// before setting ESTABLISHED and queuing the ready message. Any false result or exception
        /// falls through to queue a failure and set CLOSED.
        /// </summary>
        private void ContinueAfterConn(IAsyncResult result)
        {
            try
            {
                if (this._connectProc.EndInvoke(result))
                {
                    // Replaces the cache set up in Initialize, so the first receive always starts
                    // from an empty buffer.
                    this.RecvCache = new MessageBlock((int)ConnectionConst.CACHE_MAX_BYTE);
                    RecvStateObject state = new RecvStateObject();
                    state.workSocket = this.Peer;
                    // Starts the receive chain that RecvCallback keeps going; 0x10000 bytes are
                    // requested per receive into the state object's buffer.
                    this.Peer.BeginReceive(state.buffer, 0, 0x10000, SocketFlags.None, new AsyncCallback(this.RecvCallback), state);
                    this.State = ConnectionState.ESTABLISHED;
                    CCMSGConnectionReady item = new CCMSGConnectionReady();
                    lock (this.RecvQueue)
                    {
                        this.RecvQueue.Enqueue(item);
                    }
                    return;
                }
            }
            catch
            {
            }
            CCMSGConnectionFailure failure = new CCMSGConnectionFailure();
            lock (this.RecvQueue)
            {
                this.RecvQueue.Enqueue(failure);
            }
            this.State = ConnectionState.CLOSED;
        }

        /// <summary>
        /// Starts a background connect only while State is CONNECTING. It uses the address and port
        /// that Initialize stored.
        /// </summary>
        private void DoWorkProc()
        {
            if (this.State == ConnectionState.CONNECTING)
            {
                this._connectProc = new ConnectProcess(this.BuildPeer);
                this._connectProc.BeginInvoke(this._remoteAddress, this._remotePort, new AsyncCallback(this.ContinueAfterConn), null);
            }
        }

        /// <summary>
        /// Non-blocking poll that returns the oldest queued object, or null when the queue is
        /// empty.
        /// </summary>
        public object GetMessage()
        {
            lock (this.RecvQueue)
            {
                if (this.RecvQueue.Count > 0)
                {
                    return this.RecvQueue.Dequeue();
                }
                return null;
            }
        }

        /// <summary>
        /// Stores the target, closes any earlier connection, clears queued messages and starts the
        /// background connect. It returns true straight away, so the outcome shows up later as a
        /// ready or failure message from GetMessage.
        /// </summary>
        public bool Initialize(string remoteAddress, int remotePort)
        {
            this._remoteAddress = remoteAddress;
            this._remotePort = remotePort;
            // Close sets State back to NONE; the target fields were stored first because Close
            // does not touch them.
            if (this.State != ConnectionState.NONE)
            {
                this.Close();
            }
            this.RecvQueue.Clear();
            this.State = ConnectionState.CONNECTING;
            this.RecvCache = new MessageBlock((int)ConnectionConst.CACHE_MAX_BYTE);
            this.DoWorkProc();
            return true;
        }

        /// <summary>
        /// Appends each chunk of received bytes to RecvCache and decodes as many complete messages
        /// as it holds. It then queues the messages and starts the next receive. A zero-byte
        /// receive (peer closed) or any exception skips the re-arm and reaches the break handling
        /// at the end.
        /// </summary>
        private void RecvCallback(IAsyncResult result)
        {
            RecvStateObject asyncState = result.AsyncState as RecvStateObject;
            try
            {
                int received = asyncState.workSocket.EndReceive(result);
                if (received > 0)
                {
                    this.RecvCache.Write(asyncState.buffer, received);
                    while (true)
                    {
                        // A null result is taken to mean no complete message remains in the cache,
                        // which ends the decode loop.
                        object message = ProtoHelper.DecodeMessage(this.RecvCache, this.Provider);
                        if (message == null)
                        {
                            // Compacts the cache once a fifth of its capacity has been consumed,
                            // so later writes keep room at the tail.
                            this.RecvCache.Crunch();
                            break;
                        }
                        lock (this.RecvQueue)
                        {
                            this.RecvQueue.Enqueue(message);
                        }
                    }
                    // Reuses the same state object and buffer for the next receive, keeping one
                    // receive pending at a time.
                    this.Peer.BeginReceive(asyncState.buffer, 0, 0x10000, SocketFlags.None, new AsyncCallback(this.RecvCallback), asyncState);
                    return;
                }
            }
            catch (Exception exception)
            {
                CCMSGConnectionRecvFailure item = new CCMSGConnectionRecvFailure();
                item.ExceptionInfo = exception;
                lock (this.RecvQueue)
                {
                    this.RecvQueue.Enqueue(item);
                }
            }
            // The state check and the break message happen under the queue lock that SendCallback
            // also uses. If both callbacks fail, only the first one queues CCMSGConnectionBreak
            // and moves State to CLOSED.
            lock (this.RecvQueue)
            {
                if (this.State == ConnectionState.ESTABLISHED)
                {
                    this.State = ConnectionState.CLOSED;
                    object message = new CCMSGConnectionBreak();
                    this.RecvQueue.Enqueue(message);
                }
            }
        }

        /// <summary>
        /// Ends an asynchronous send. A short count is turned into an exception, so a partial send
        /// is reported like any other send error: a send-failure message and then the same single
        /// break handling as in RecvCallback.
        /// </summary>
        private void SendCallback(IAsyncResult result)
        {
            SendStateObject asyncState = result.AsyncState as SendStateObject;
            try
            {
                int sent = asyncState.workSocket.EndSend(result);
                if (sent != asyncState.messageSize)
                {
                    throw new Exception("The result of EndSend is not correct");
                }
                return;
            }
            catch (Exception exception)
            {
                CCMSGConnectionSendFailure item = new CCMSGConnectionSendFailure();
                item.ExceptionInfo = exception;
                lock (this.RecvQueue)
                {
                    this.RecvQueue.Enqueue(item);
                }
            }
            lock (this.RecvQueue)
            {
                if (this.State == ConnectionState.ESTABLISHED)
                {
                    this.State = ConnectionState.CLOSED;
                    object message = new CCMSGConnectionBreak();
                    this.RecvQueue.Enqueue(message);
                }
            }
        }

        /// <summary>
        /// Sends only in ESTABLISHED state with a non-null message; in other cases it writes an
        /// error line and returns. The message is encoded by ProtoHelper with the same provider
        /// used for decoding.
        /// </summary>
        public void SendMessage(object vMsg)
        {
            if (this.State != ConnectionState.ESTABLISHED)
            {
                Debug.WriteLine(string.Format("SendMessage Error:in State {0}", this.State));
            }
            else if (vMsg == null)
            {
                Debug.WriteLine("SendMessage Error:vMsg is null");
            }
            else
            {
                ArraySegment<byte> segment = ProtoHelper.EncodeMessage(vMsg, this.Provider);
                SendStateObject vState = new SendStateObject();
                vState.workSocket = this.Peer;
                // Saved so SendCallback can compare the byte count that EndSend reports against
                // the full encoded length.
                vState.messageSize = segment.Count;
                Debug.WriteLine(string.Format("SendMessage Send {0}", vMsg.GetType().Name));
                this.Peer.BeginSend(segment.Array, segment.Offset, segment.Count, SocketFlags.None, new AsyncCallback(this.SendCallback), vState);
            }
        }

        /// <summary>
        /// Shuts down both directions of the socket. Any exception, including the one from a null
        /// Peer, is caught and ignored.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                lock (this._lockPeer)
                {
                    this.Peer.Shutdown(SocketShutdown.Both);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Read and written under its own lock because the connect worker, the socket callbacks and
        /// the caller all use it.
        /// </summary>
        public ConnectionState State
        {
            get
            {
                lock (this._lockState)
                {
                    return this._state;
                }
            }
            set
            {
                lock (this._lockState)
                {
                    this._state = value;
                }
            }
        }

        private IProtoProvider Provider { get; set; }

        private Socket Peer { get; set; }

        private IPEndPoint Remote { get; set; }

        private MessageBlock RecvCache { get; set; }

        /// <summary>
        /// Signature of BuildPeer, so it can be run with BeginInvoke and EndInvoke.
        /// </summary>
        private delegate bool ConnectProcess(string ip, int port);
    }
}

namespace Ice.LibClient
{
    using System;
    using System.IO;

    /// <summary>
    /// Fixed-size byte buffer with a read pointer and a write pointer. Unread data lies between
    /// _rdPtr and _wrPtr, and bytes before _rdPtr are already consumed and can be reclaimed by
    /// moving the unread part to the front.
    /// </summary>
    public class MessageBlock
    {
        private byte[] _cache;
        private int _rdPtr;
        private int _wrPtr;

        public MessageBlock(int maxLength)
        {
            this._cache = new byte[maxLength];
            this._rdPtr = 0;
            this._wrPtr = 0;
        }

        /// <summary>
        /// Compacts only once the read pointer has reached a fifth of capacity. With capacity 1000,
        /// rdPtr 250 and wrPtr 300, 250 &gt;= 200, so the 50 unread bytes move to the front (rdPtr
        /// 0, wrPtr 50). With rdPtr 150 nothing moves. When nothing is unread, both pointers reset
        /// without copying.
        /// </summary>
        public void Crunch()
        {
            if (this._rdPtr != 0)
            {
                if (this._rdPtr >= (this._cache.Length / 5))
                {
                    if (this.Length == 0)
                    {
                        this._rdPtr = 0;
                        this._wrPtr = 0;
                    }
                    else
                    {
                        this.MoveUnreadToFront();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the unread bytes to index 0 and resets the pointers, freeing all consumed space
        /// at the tail.
        /// </summary>
        private void MoveUnreadToFront()
        {
            int length = this.Length;
            Array.Copy(this._cache, this._rdPtr, this._cache, 0, length);
            this._rdPtr = 0;
            this._wrPtr = length;
        }

        /// <summary>
        /// Gives a read-only MemoryStream over the next dataLen bytes and consumes them. The stream
        /// shares the cache array, so it must be read before a later Write or Crunch moves or
        /// overwrites those bytes.
        /// </summary>
        public MemoryStream GetStream(int dataLen)
        {
            Debug.Assert(dataLen <= this.Length);
            MemoryStream stream = new MemoryStream(this._cache, this._rdPtr, dataLen, false);
            this._rdPtr += dataLen;
            return stream;
        }

        /// <summary>
        /// Reads the next four bytes as an int in the machine's byte order, without consuming them.
        /// </summary>
        public int PeekInt32()
        {
            Debug.Assert(this.Length >= 4);
            return BitConverter.ToInt32(this._cache, this._rdPtr);
        }

        public int ReadInt32()
        {
            int value = BitConverter.ToInt32(this._cache, this._rdPtr);
            this._rdPtr += 4;
            return value;
        }

        /// <summary>
        /// Moves the read pointer by ahOffset, which may be negative to step back, and returns the
        /// new position. The assert requires it to stay within the buffered data.
        /// </summary>
        public int ReadPtr(int ahOffset)
        {
            this._rdPtr += ahOffset;
            Debug.Assert((this._rdPtr >= 0) && (this._rdPtr <= this._wrPtr));
            return this._rdPtr;
        }

        /// <summary>
        /// Appends dataLen bytes, compacting first when the tail is short and some data has been
        /// consumed. With capacity 100, rdPtr 40, wrPtr 90 and dataLen 30, Space is 10, so
        /// compaction gives wrPtr 50 and Space 50, and the write ends at wrPtr 80. If the data
        /// still does not fit, nothing is written and 0 is returned.
        /// </summary>
        public int Write(byte[] dataBlock, int dataLen)
        {
            Debug.Assert(dataBlock != null);
            Debug.Assert(dataLen > 0);
            Debug.Assert(dataBlock.Length >= dataLen);
            if ((dataLen > this.Space) && (this._rdPtr != 0))
            {
                this.MoveUnreadToFront();
            }
            if (dataLen > this.Space)
            {
                return 0;
            }
            Array.Copy(dataBlock, 0, this._cache, this._wrPtr, dataLen);
            this._wrPtr += dataLen;
            return dataLen;
        }

        /// <summary>
        /// Number of buffered bytes not yet read.
        /// </summary>
        public int Length
        {
            get
            {
                return (this._wrPtr - this._rdPtr);
            }
        }

        /// <summary>
        /// Free bytes after the write pointer only; consumed space at the front is not counted
        /// until compaction.
        /// </summary>
        public int Space
        {
            get
            {
                return (this._cache.Length - this._wrPtr);
            }
        }
    }
}

namespace Ice.LibClient
{
    using System;

    public class ProtoConst
    {
        /// <summary>
        /// 0x10000 is 65536, the same byte count the receive calls in Connection pass to
        /// BeginReceive.
        /// </summary>
        public const int MAX_PACKAGE_LENGTH = 0x10000;
    }
}

namespace Ice.LibClient
{
    using System;
    using System.IO;

    public class ProtoException : Exception
    {
        public ProtoException(string sDesc) : base(sDesc)
        {
        }
    }
}

namespace Quaterex.ProjectM.LogicData
{
    using Quaterex.ProjectM.Config;
    using System;

    /// <summary>
    /// A buff backed by its configuration record, which the constructor loads and requires.
    /// </summary>
    public class BufInfo
    {
        public int BufId = ConstDefine.BufIdInvalid;

        public BufInfo(int bufId)
        {
            this.BufId = bufId;
            this.ConfBufInfo = LogicDataHelper.ConfigDataLoader.GetBufInfo(this.BufId);
            if (this.ConfBufInfo == null)
            {
                throw new InvalidConfIdException("Invalid BufId", this.BufId);
            }
        }

        /// <summary>
        /// Checks the record's three property slots in order and returns the value of the first
        /// slot whose id matches. When no slot matches it returns 0.
        /// </summary>
        public int GetPropertiesById(PropertiesId propertiesId)
        {
            if (this.ConfBufInfo.PropertiesId1 == propertiesId)
            {
                return this.ConfBufInfo.PropertiesValue1;
            }
            if (this.ConfBufInfo.PropertiesId2 == propertiesId)
            {
                return this.ConfBufInfo.PropertiesValue2;
            }
            if (this.ConfBufInfo.PropertiesId3 == propertiesId)
            {
                return this.ConfBufInfo.PropertiesValue3;
            }
            return 0;
        }

        /// <summary>
        /// True for property-modifying buffs and for buffs that attach another buff to the target
        /// on a normal attack.
        /// </summary>
        public bool IsPropertiesModifyBuf()
        {
            return ((this.ConfBufInfo.BuffType == BufTemplateType.PropertiesModify) || (this.ConfBufInfo.BuffType == BufTemplateType.AttachBuf2TargetOnNormalAttack));
        }

        public ConfBufInfo ConfBufInfo { get; private set; }
    }
}

namespace Quaterex.ProjectM.LogicData
{
    using Quaterex.ProjectM.Config;
    using System;

    /// <summary>
    /// An owned equipment instance whose stats are computed on demand from its config record, its
    /// growth template, its enhance level and optional reform bonuses.
    /// </summary>
    public class EquipInfo
    {
        protected ConfPropertiesGrowsTemplate GrowsTemplateConf;
        public object ServerEquip;

        public EquipInfo(ulong insId, int equipId, uint enhanceLevel, object equipInfo = null)
        {
            this.ConfEquipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(equipId);
            if (this.ConfEquipInfo == null)
            {
                throw new InvalidConfIdException("Invalid EquipId", equipId);
            }
            // The growth template is required here, so GetPropertiesById can use it without a null
            // check.
            this.GrowsTemplateConf = LogicDataHelper.ConfigDataLoader.GetPropertiesGrowsTemplate(this.ConfEquipInfo.PropertiesGrowsTemplateId);
            if (this.GrowsTemplateConf == null)
            {
                throw new InvalidConfIdException("Invalid PropertiesGrowsTemplateId", this.ConfEquipInfo.PropertiesGrowsTemplateId);
            }
            this.EquipId = equipId;
            this.InstanceId = insId;
            this.EnhanceLevel = enhanceLevel;
            this.ServerEquip = equipInfo;
        }

        /// <summary>
        /// Only HP, attack and the two damage properties give values; any other id returns 0.
        /// </summary>
        public int GetPropertiesById(PropertiesId propertiesId)
        {
            int value = 0;
            switch (propertiesId)
            {
                case PropertiesId.HPAdd:
                    // Base value plus growth per enhance level plus any reform bonus. For example,
                    // init 100, grow 10, level 3 and reform HP 5 give 100 + 30 + 5 = 135.
                    value = this.ConfEquipInfo.InitPropertiesHP + (this.GrowsTemplateConf.PropertiesHPGrows * (int) this.EnhanceLevel);
                    if (this.ReformInfo != null)
                    {
                        value += this.ReformInfo.HP;
                    }
                    break;

                case PropertiesId.AttackAdd:
                    value = this.ConfEquipInfo.InitPropertiesAttack + (this.GrowsTemplateConf.PropertiesAttackGrows * (int) this.EnhanceLevel);
                    if (this.ReformInfo != null)
                    {
                        value += this.ReformInfo.Attack;
                    }
                    break;

                // Damage properties come only from reform info, so without it they are 0.
                case PropertiesId.DamageRecvAdd:
                    value = 0;
                    if (this.ReformInfo != null)
                    {
                        value += this.ReformInfo.DamageRecvAdd;
                    }
                    break;

                case PropertiesId.DamageAdd:
                    value = 0;
                    if (this.ReformInfo != null)
                    {
                        value += this.ReformInfo.DamageAdd;
                    }
                    break;
            }
            return value;
        }

        public int AttackAdd
        {
            get
            {
                return this.GetPropertiesById(PropertiesId.AttackAdd);
            }
        }

        public int DamageAdd
        {
            get
            {
                return this.GetPropertiesById(PropertiesId.DamageAdd);
            }
        }

        public int DamageRecvAdd
        {
            get
            {
                return this.GetPropertiesById(PropertiesId.DamageRecvAdd);
            }
        }

        public int EquipId { get; private set; }

        public uint EnhanceLevel { get; set; }

        public int HPAdd
        {
            get
            {
                return this.GetPropertiesById(PropertiesId.HPAdd);
            }
        }

        public ulong InstanceId { get; private set; }

        public EquipReformPropertyInfo ReformInfo { get; set; }

        public ConfEquip ConfEquipInfo { get; private set; }
    }
}

namespace Quaterex.ProjectM.LogicData
{
    using System;

    /// <summary>
    /// Flat bonuses that EquipInfo adds on top of its level-based HP and attack, and uses alone for
    /// the two damage properties.
    /// </summary>
    public class EquipReformPropertyInfo
    {
        public int Attack { get; set; }

        public int DamageAdd { get; set; }

        public int DamageRecvAdd { get; set; }

        public int HP { get; set; }
    }
}

namespace Quaterex.ProjectM.LogicData
{
    using Quaterex.ProjectM.Config;
    using System;

    /// <summary>
    /// A kongfu instance whose stats are the sum of an enhance part, from a growth template and
    /// EnhanceLevel, and a reform part, from its config record and ReformLevel.
    /// </summary>
    public class KongfuInfo
    {
        private ConfKongfuEnhanceTemplate GrowsTemplateConf;
        public object ServerKongfu;

        public KongfuInfo(ulong insId, int kongfuId, uint enhanceLevel, uint reformLevel, object kongfuInfo = null)
        {
            this.ConfKongfuInfo = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(kongfuId);
            if (this.ConfKongfuInfo == null)
            {
                throw new InvalidConfIdException("Invalid Kongfu", kongfuId);
            }
            // Unlike in EquipInfo, a missing template is accepted; the enhance part is then 0 for
            // every property.
            this.GrowsTemplateConf = LogicDataHelper.ConfigDataLoader.GetKongfuEnhanceTemplate(this.ConfKongfuInfo.EnhanceTemplateId);
            this.InstanceId = insId;
            this.KongfuId = kongfuId;
            this.EnhanceLevel = enhanceLevel;
            this.ReformLevel = reformLevel;
            this.ServerKongfu = kongfuInfo;
        }

        /// <summary>
        /// Unlike BufInfo, it adds up every slot whose id matches instead of stopping at the first.
        /// With init 20, grow 5 and EnhanceLevel 4 a slot adds 20 + 5 * 4 = 40.
        /// </summary>
        public int GetEnhancePropertiesById(PropertiesId propertiesId)
        {
            int value = 0;
            if (this.GrowsTemplateConf != null)
            {
                if (this.GrowsTemplateConf.PropertiesId1 == propertiesId)
                {
                    value += (int) (this.GrowsTemplateConf.PropertiesValueInit1 + (this.GrowsTemplateConf.PropertiesValueGrow1 * this.EnhanceLevel));
                }
                if (this.GrowsTemplateConf.PropertiesId2 == propertiesId)
                {
                    value += (int) (this.GrowsTemplateConf.PropertiesValueInit2 + (this.GrowsTemplateConf.PropertiesValueGrow2 * this.EnhanceLevel));
                }
                if (this.GrowsTemplateConf.PropertiesId3 == propertiesId)
                {
                    value += (int) (this.GrowsTemplateConf.PropertiesValueInit3 + (this.GrowsTemplateConf.PropertiesValueGrow3 * this.EnhanceLevel));
                }
            }
            return value;
        }

        public int GetPropertiesById(PropertiesId propertiesId)
        {
            return this.GetEnhancePropertiesById(propertiesId) + this.GetReformPropertiesById(propertiesId);
        }

        /// <summary>
        /// Linear in ReformLevel for HP, attack and defence only. For example, a growth of 8 per
        /// level at ReformLevel 3 adds 24, and level 0 adds nothing.
        /// </summary>
        public int GetReformPropertiesById(PropertiesId propertiesId)
        {
            int value = 0;
            if ((propertiesId == PropertiesId.HPAdd) && (this.ReformLevel > 0))
            {
                value += this.ConfKongfuInfo.ReformPropertiesGrowHP * (int) this.ReformLevel;
            }
            if ((propertiesId == PropertiesId.AttackAdd) && (this.ReformLevel > 0))
            {
                value += this.ConfKongfuInfo.ReformPropertiesGrowAttack * (int) this.ReformLevel;
            }
            if ((propertiesId == PropertiesId.DefendAdd) && (this.ReformLevel > 0))
            {
                value += this.ConfKongfuInfo.ReformPropertiesGrowDefence * (int) this.ReformLevel;
            }
            return value;
        }

        public int AttackAdd
        {
            get
            {
                return this.GetPropertiesById(PropertiesId.AttackAdd);
            }
        }

        /// <summary>
        /// Reform adds nothing to damage, so this value comes only from the enhance template.
        /// </summary>
        public int DamageAdd
        {
            get
            {
                return this.GetPropertiesById(PropertiesId.DamageAdd);
            }
        }

        public int DefendAdd
        {
            get
            {
                return this.GetPropertiesById(PropertiesId.DefendAdd);
            }
        }

        public uint EnhanceLevel { get; set; }

        public int HPAdd
        {
            get
            {
                return this.GetPropertiesById(PropertiesId.HPAdd);
            }
        }

        public ulong InstanceId { get; private set; }

        public ConfKongfu ConfKongfuInfo { get; private set; }

        public int KongfuId { get; private set; }

        public uint ReformLevel { get; set; }
    }
}
