using System;
using System.Collections.Generic;
using System.Text;
using Ice.LibClient;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// The player as the client knows it: it receives every message of the server connection (on
    /// the main thread, from GameClient's Tick), keeps the state the server sends, raises an event
    /// per message the screens wait for, and sends the requests.
    /// Each area keeps its requests, events, state and handlers in a region here or in a partial
    /// file of its own (PlayerContext.Area.cs), and registers its handlers in RegisterHandlers.
    /// </summary>
    public partial class PlayerContext : LibClient.IClientHandler
    {
        public const string ConfigDataPath = "/DataRoot/ConfigData/";

        private readonly string _clientVersion;
        private string _authToken;
        private readonly Dictionary<Type, Action<object>> _handlers = new Dictionary<Type, Action<object>>();

        public PlayerContext(string clientVersion)
        {
            this._clientVersion = clientVersion;
            RegisterHandlers();
        }

        /// <summary>
        /// One line per message this class handles: the message type and its handler.
        /// </summary>
        private void RegisterHandlers()
        {
            Register<CCMSGConnectionReady>(OnConnectionReady);
            Register<CCMSGConnectionFailure>(msg => Raise(EventOnConnectFail));
            Register<CCMSGConnectionBreak>(msg => Raise(EventOnDisconnected));
            Register<CCMSGConnectionRecvFailure>(msg => Raise(EventOnRecvDataFail));
            Register<CCMSGConnectionSendFailure>(msg => Raise(EventOnSendDataFail));

            Register<LoginByAuthTokenAck>(msg => Raise(EventOnLoginByAuthTokenAck, msg.Result));
            Register<ConfigDataMD5Ntf>(OnConfigDataMD5Ntf);
            Register<PlayerInitEndNtf>(msg => Raise(EventOnPlayerInitEndNtf));

            Register<PlayerInfoNtf>(OnPlayerInfoNtf);
            Register<PlayerCardListNtf>(OnPlayerCardListNtf);
            Register<PlayerItemListNtf>(OnPlayerItemListNtf);
            RegisterMainSceneHandlers();
            RegisterSettingsHandlers();
            RegisterSFExpressHandlers();
            RegisterDaoChangHandlers();
            RegisterBookHandlers();
            RegisterChatHandlers();
            RegisterPveHandlers();

            RegisterCardsHandlers();
            RegisterGuildHandlers();
            RegisterMallHandlers();
        }

        #region Lifecycle and dispatch

        public bool InitlizeForGameStart()
        {
            return LogicDataHelper.ConfigDataLoader != null;
        }

        public void Tick()
        {
        }

        public void Disconnect()
        {
            if (serverConnection != null)
            {
                serverConnection.Close();
            }
        }

        /// <summary>
        /// Called by the connection's Tick for each message received.
        /// </summary>
        public void OnMessage(object msg)
        {
            Action<object> handler;
            if (this._handlers.TryGetValue(msg.GetType(), out handler))
            {
                handler(msg);
            }
            else
            {
                Debug.LogWarning("PlayerContext: no handler for " + msg.GetType().Name);
            }
        }

        private void Register<T>(Action<T> handler)
        {
            this._handlers[typeof(T)] = msg => handler((T)msg);
        }

        /// <summary>
        /// Sends a request; a message the connection does not take raises EventOnSendDataFail.
        /// </summary>
        private void Send(object req)
        {
            if (!serverConnection.SendMessage(req))
            {
                Raise(EventOnSendDataFail);
            }
        }

        private static void Raise(Action evt)
        {
            if (evt != null)
            {
                evt();
            }
        }

        private static void Raise<T>(Action<T> evt, T arg)
        {
            if (evt != null)
            {
                evt(arg);
            }
        }

        private LibClient.IClient serverConnection
        {
            get { return GameClient.instance.serverConnection; }
        }

        #endregion

        #region Connection and login

        public event Action EventOnConnectFail;
        public event Action EventOnDisconnected;
        public event Action EventOnRecvDataFail;
        public event Action EventOnSendDataFail;

        /// <summary>
        /// The login result: 0 on success, else the server's refusal code.
        /// </summary>
        public event Action<int> EventOnLoginByAuthTokenAck;

        /// <summary>
        /// True when every design table the server lists matches this client's copy.
        /// </summary>
        public event Action<bool> EventOnConfigDataMD5Ntf;

        public event Action EventOnPlayerInitEndNtf;

        /// <summary>
        /// The token of a test account: the server takes the account name before the first ':'.
        /// </summary>
        public string CreateFakeAuthToken(string user, string pwd)
        {
            return string.Format("{0}:{1}", user, QuaterexDownloadManager.GetMD5(Encoding.UTF8.GetBytes(pwd ?? string.Empty)));
        }

        /// <summary>
        /// Connects; once the connection is ready the login request goes out with the token.
        /// </summary>
        public void StartGameAuthLogin(string ip, int port, string token)
        {
            this._authToken = token;
            serverConnection.Connect(ip, port);
        }

        private void OnConnectionReady(CCMSGConnectionReady msg)
        {
            LoginByAuthTokenReq req = new LoginByAuthTokenReq();
            req.AuthToken = this._authToken;
            req.ClientVersion = this._clientVersion;
            Send(req);
        }

        private void OnConfigDataMD5Ntf(ConfigDataMD5Ntf ntf)
        {
            bool isSuccess = true;
            foreach (ProConfigDataMD5 file in ntf.FileList)
            {
                byte[] data = null;
                try
                {
                    data = ResourceManager.instance.LoadBytesFile(ConfigDataPath + file.FileName);
                }
                catch (System.IO.IOException)
                {
                }
                if (data == null || QuaterexDownloadManager.GetMD5(data) != file.MD5)
                {
                    Debug.LogWarning("PlayerContext: design table differs from the server's: " + file.FileName);
                    isSuccess = false;
                }
            }
            Raise(EventOnConfigDataMD5Ntf, isSuccess);
        }

        #endregion

        #region Player

        public event Action EventOnPlayerInfoUpdate;

        public string bjName { get; private set; }
        public int bjLevel { get; private set; }
        public int bjExp { get; private set; }

        /// <summary>
        /// Experience that completes the current level, from the player level table.
        /// </summary>
        public int bjLevelUpExp { get; private set; }
        public int gameMoney { get; private set; }
        public int goldMoney { get; private set; }
        public int strength { get; private set; }
        public int strengthMax { get; private set; }
        public int energy { get; private set; }
        public int energyMax { get; private set; }
        public int VIPLevel { get; private set; }
        public int UserGuideCurrStep { get; private set; }

        private void OnPlayerInfoNtf(PlayerInfoNtf ntf)
        {
            bjName = ntf.Name;
            bjLevel = ntf.Level;
            bjExp = ntf.Exp;
            ConfPlayerLevelInfo levelInfo = LogicDataHelper.ConfigDataLoader.GetPlayerLevelInfo(ntf.Level);
            bjLevelUpExp = levelInfo != null ? (int)levelInfo.LevelUpExp : 0;
            gameMoney = ntf.GameMoney;
            goldMoney = ntf.GoldMoney;
            strength = ntf.Strength;
            strengthMax = ntf.StrengthMax;
            energy = ntf.Energy;
            energyMax = ntf.EnergyMax;
            VIPLevel = ntf.VIPLevel;
            UserGuideCurrStep = ntf.UserGuideStep;
            Raise(EventOnPlayerInfoUpdate);
        }

        #endregion

        #region Cards and battle team

        private readonly Dictionary<ulong, ClientCardInfo> _cardDict = new Dictionary<ulong, ClientCardInfo>();

        /// <summary>
        /// The cards in the battle team, by slot.
        /// </summary>
        public List<ClientCardInfo> battleTeamCardList { get; private set; }

        public DateTime LastBattleTeamInfoUpdateTime { get; private set; }

        /// <summary>
        /// The team's card in that slot, or null when the slot is empty.
        /// </summary>
        public ClientCardInfo GetCardInfoByBattleTeamIndex(int index)
        {
            return battleTeamCardList == null ? null : battleTeamCardList.Find(card => card.BattleTeamSlotIndex == index);
        }

        private void OnPlayerCardListNtf(PlayerCardListNtf ntf)
        {
            this._cardDict.Clear();
            List<ClientCardInfo> team = new List<ClientCardInfo>();
            foreach (ProCardInfo proCard in ntf.CardList)
            {
                ClientCardInfo card = new ClientCardInfo(proCard.CardId);
                card.CardInstanceId = proCard.InstanceId;
                card.EvolutionLevel = (ushort)proCard.EvolutionLevel;
                card.OverFlyLevel = proCard.OverFlyLevel;
                card.BattleTeamSlotIndex = proCard.BattleTeamSlotIndex;
                this._cardDict[card.CardInstanceId] = card;
                if (card.BattleTeamSlotIndex >= 0)
                {
                    team.Add(card);
                }
            }
            team.Sort((a, b) => a.BattleTeamSlotIndex.CompareTo(b.BattleTeamSlotIndex));
            battleTeamCardList = team;
            LastBattleTeamInfoUpdateTime = DateTime.Now;
        }

        #endregion

        #region Items

        private readonly Dictionary<int, ClientItemInfo> _itemDict = new Dictionary<int, ClientItemInfo>();

        /// <summary>
        /// The owned item, or null when the player has none.
        /// </summary>
        public ClientItemInfo GetItemInfoById(int itemId)
        {
            ClientItemInfo item;
            return this._itemDict.TryGetValue(itemId, out item) ? item : null;
        }

        public uint GetItemCountById(int itemId)
        {
            ClientItemInfo item = GetItemInfoById(itemId);
            return item == null ? 0 : item.Count;
        }

        private void OnPlayerItemListNtf(PlayerItemListNtf ntf)
        {
            this._itemDict.Clear();
            foreach (ProItemInfo proItem in ntf.ItemList)
            {
                this._itemDict[proItem.ItemId] = new ClientItemInfo(proItem);
            }
        }

        #endregion
    }
}
