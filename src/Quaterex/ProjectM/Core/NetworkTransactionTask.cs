using Quaterex.ProjectM.Core;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// One request to the game server and its ack. Start registers the handlers and sends; the subclass's ack
    /// handler sets isSuccess and stops the task. With no ack within the time limit, or when the connection
    /// fails, the task stops with isRelogin set: the player has to log in again.
    /// </summary>
    public class NetworkTransactionTask : Task
    {
        private readonly float _timeout;
        private float _sendTime;
        private bool _registered;

        public bool isSuccess { get; protected set; }

        public bool isRelogin { get; private set; }

        /// <summary>
        /// The last two arguments do not change how the task runs.
        /// </summary>
        public NetworkTransactionTask(string name, int priority = 0, float timeout = 10f, bool reserved = false, object userData = null)
            : base(name, priority)
        {
            _timeout = timeout;
        }

        protected override bool OnStart()
        {
            isSuccess = false;
            isRelogin = false;
            RegisterNetworkEvent();
            _registered = true;
            StartNetWorking();
            return true;
        }

        /// <summary>
        /// Handlers on a session already closed (back at login) are left with it.
        /// </summary>
        protected override void OnStop()
        {
            if (_registered && GameClient.instance.playerContext != null)
            {
                _registered = false;
                UnregisterNetworkEvent();
            }
        }

        protected override bool OnTick()
        {
            if (Time.time - _sendTime > _timeout)
            {
                Debug.LogError(name + " timed out");
                OnConnectionLost();
            }
            return true;
        }

        protected virtual void RegisterNetworkEvent()
        {
            PlayerContext playerContext = GameClient.instance.playerContext;
            playerContext.EventOnDisconnected += OnConnectionLost;
            playerContext.EventOnSendDataFail += OnConnectionLost;
            playerContext.EventOnRecvDataFail += OnConnectionLost;
        }

        protected virtual void UnregisterNetworkEvent()
        {
            PlayerContext playerContext = GameClient.instance.playerContext;
            playerContext.EventOnDisconnected -= OnConnectionLost;
            playerContext.EventOnSendDataFail -= OnConnectionLost;
            playerContext.EventOnRecvDataFail -= OnConnectionLost;
        }

        /// <summary>
        /// Starts the time limit; subclasses send their request after calling this.
        /// </summary>
        protected virtual void StartNetWorking()
        {
            _sendTime = Time.time;
        }

        /// <summary>
        /// The server found the client's data stale: back to login. The task is dropped unstopped, so no
        /// onStop listener runs against the old session.
        /// </summary>
        protected void ReturnToLoginByDirtyData()
        {
            Debug.LogError(name + ": data out of date, returning to login");
            if (_registered)
            {
                _registered = false;
                UnregisterNetworkEvent();
            }
            Pause();
            LoginTask.ReturnToLogin();
        }

        private void OnConnectionLost()
        {
            isSuccess = false;
            isRelogin = true;
            Stop();
        }
    }
}
