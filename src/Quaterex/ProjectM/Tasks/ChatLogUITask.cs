/*
 * Runs the chat log screen. Loading creates the ChatLogUIPrefab layer. When resources are ready,
 * the task pushes the layer, wires the controller's button events once, attaches the chat and
 * announcement notify handlers, and fills the view from the player context's chat log list. While
 * the task runs, each notification appends the newest log item if the Word channel is selected, a
 * tick refreshes the send button about once a second, and sending goes through
 * ChatLogSendMessageNetTask with a tip chosen by the failure code. Closing only pauses the task;
 * OnStop removes the notify handlers.
 */
using UnityEngine;
using System.Collections.Generic;

using Quaterex.ProjectM.Utility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Logic;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    public class ChatLogUITask : UITaskBase
    {
        private string _mode;
        /// <summary>
        /// Time.time of the last send-button refresh in OnTick; it starts at 0, so the first
        /// refresh comes once game time passes one second.
        /// </summary>
        private float lastTimeInfoUpdateTime;
        private float lastSendMessageTime = int.MaxValue;
        /// <summary>
        /// Alias over the base _uiLayer, so StartLoadLayerRes and the base class work on the same
        /// layer.
        /// </summary>
        private QuaterexScreenLayer _chatLogUILayer
        {
            get { return _uiLayer; }
            set { _uiLayer = value; }
        }
        /// <summary>
        /// Selected channel, set by OnChannelTipsToggleChange; it decides whether incoming
        /// notifications are appended to the view.
        /// </summary>
        ChatLogItem.ChatLogType _chatLogType;
        /// <summary>
        /// The as cast gives null until a ChatLogUIController has been stored in _uiCtrl, which
        /// OnTick relies on to skip early ticks.
        /// </summary>
        protected ChatLogUIController _chatLogUIController
        {
            get { return _uiCtrl as ChatLogUIController; }
            set { _uiCtrl = value; }
        }

        /// <summary>
        /// Replaced as a whole by the player context's list on each view update rather than edited
        /// in place.
        /// </summary>
        private List<ChatLogItem> _chatLogs = new List<ChatLogItem>();

        public ChatLogUITask()
            : base(typeof(ChatLogUITask).Name)
        { }

        public void SetupForStart(string mode)
        {
           
        }

        protected override bool OnStart()
        {
            Debug.Log("ChatLogUITask::OnStart");
  
            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("ChatLogUITask::OnStop");

            // @注销
            if (GameClient.instance.playerContext != null)
            {
                GameClient.instance.playerContext.EventOnUserChatInfoNtf -= OnUserChatInfoNtf;
                GameClient.instance.playerContext.EventOnPlayerAnnouncementNtf -= OnSystemMessageNtf;
            }

            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("ChatLogUITask::OnResume");
            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("ChatLogUITask::OnPause");
            base.OnPause();
        }

        // @ 加载完成
        protected override void OnLoadResComplete()
        {
            Debug.Log("ChatLogUITask::OnLoadResComplete");

            SceneManager sceneManager = SceneManager.instance;

			sceneManager.PushStack(_uiLayer);

            // The controller lookup and button wiring run only on the first load; later loads keep
            // the same controller, so the button handlers are not attached twice.
            if (_chatLogUIController == null)
            {
                _chatLogUIController = GetController<ChatLogUIController>(_uiLayer.gameObject);
                _chatLogUIController.EventOnCloseButtonClick += OnCloseButtonClick;
                _chatLogUIController.EventOnSendEnableButtonClick += OnSendEnableButtonClick;
                _chatLogUIController.EventOnChannelTipsToggleChange += OnChannelTipsToggleChange;
            }



            // Notify handlers are set on each load (dropped first, so a reload does not add them
            // twice) and removed in OnStop.
            GameClient.instance.playerContext.EventOnUserChatInfoNtf -= OnUserChatInfoNtf;
            GameClient.instance.playerContext.EventOnPlayerAnnouncementNtf -= OnSystemMessageNtf;
            GameClient.instance.playerContext.EventOnUserChatInfoNtf += OnUserChatInfoNtf;
            GameClient.instance.playerContext.EventOnPlayerAnnouncementNtf+=OnSystemMessageNtf;

			// The stored update parameter is passed through, and input is unblocked only after the
			// view is filled.
			UpdateDynamicDataToView(_storedUpdateViewParam);
            UnblockUIInput();
        }

        // @ 加载UI
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;
            _chatLogUILayer = sceneManager.FindOrCreateLayer("ChatLogUIPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath("ChatLogUIPrefab"));
            _chatLogUILayer.events += OnLayerLoadFinished;
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return false;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return  false;
        }

        // @ 不需要加载动态图片资源
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        { }

        // @ 更新界面
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            switch(_chatLogType)
            {
                case ChatLogItem.ChatLogType.Word:
                    // The Word channel and every other channel read the same word-and-system list,
                    // so switching tabs changes which notifications get appended but not the list
                    // shown.
                    _chatLogs = GameClient.instance.playerContext.GetChatLogWordAndSytemItemList();
                    break;
                case ChatLogItem.ChatLogType.System:  //暂时没有系统请求所以默认展示
                default:
                    _chatLogs = GameClient.instance.playerContext.GetChatLogWordAndSytemItemList();
                    break;
            }
            // Showing the log clears the new-message flag, and then the player context recomputes
            // its chat state.
            GameClient.instance.playerContext.hasNewChatLog = false;
            GameClient.instance.playerContext.UpdateChatState();
            _chatLogUIController.InitChatLog(_chatLogs);
        }

        protected override bool OnTick()
        {
            // Refreshes at most about once a second: with the last refresh at 4.2 and Time.time at
            // 5.3, the gap of 1.1 exceeds 1, so the button is refreshed and the timestamp moves to
            // 5.3. The null check skips ticks before the controller exists.
            if (Time.time - lastTimeInfoUpdateTime > 1 && _chatLogUIController!=null)
            {
                lastTimeInfoUpdateTime = Time.time;
                _chatLogUIController.UpdateSendButtonState(GameClient.instance.playerContext.lastSendMessageTime,false);
            }
            // Returns true whether or not a refresh happened.
            return true;
        }


        private void OnCloseButtonClick()
        {
            Debug.Log("ChatLogUITask::OnCloseButtonClick");
            // Clicks are ignored while input is blocked, for example while a send waits for its
            // ack, or when the task is not running.
            if (_blockUIInput || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CancelButton");
            // Closing pauses rather than stops the task, so the notify handlers stay attached and
            // rely on their Running check while paused.
            Pause();
        }
        private void OnSendEnableButtonClick(string content)
        {
            Debug.Log("ChatLogUITask::OnSendEnableButtonClick");
            if (_blockUIInput || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Null or empty content returns after the click sound, without blocking input or
            // sending anything.
            if (string.IsNullOrEmpty(content))
            {
                return;
            }
            BlockUIInput(); // @ 等待回应期间屏蔽UI点击
            ChatLogSendMessageNetTask task = new ChatLogSendMessageNetTask(1, GameClient.instance.playerContext.bjName, content);
            task.onStop += (stoppedTask) =>
            {
                UnblockUIInput(); // @ 取消屏蔽UI点击
                ChatLogSendMessageNetTask sendTask = stoppedTask as ChatLogSendMessageNetTask;
                if (sendTask.isSuccess)
                {
                }
                else
                {
                    // Relogin is checked first. After that, the codes -1, -2, -3 and -6 each show
                    // their own string, -4 only logs, -5 shows a formatted string, and any other
                    // code shows NetTaskFail.
                    if (sendTask.isRelogin)
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(StringConstId.NetTaskFailRelogin).Value);
                    else if (sendTask == null)
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(StringConstId.NetTaskFail, "NetTaskFail").Value);
                    else if (sendTask.Result == -1)
                    {
                        Debug.LogError("ChatLogUITask::OnSendEnableButtonClick SendMessage   -1");
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(StringConstId.ChatTimeSoQuick, "ChatTimeSoQuick").Value);
                    }
                    else if (sendTask.Result == -2)
                    {
                        Debug.LogError("ChatLogUITask::OnSendEnableButtonClick SendMessage   -2");
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(StringConstId.ChatMessageSoLength, "ChatMessageSoLength").Value);
                    }
                    else if (sendTask.Result == -3)
                    {
                        Debug.LogError("ChatLogUITask::OnSendEnableButtonClick SendMessage   -3");
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(StringConstId.ChatIllegal, "ChatIllegal").Value);
                    }
                    else if (sendTask.Result == -4)
                    {
                        Debug.LogError("ChatLogUITask::OnSendEnableButtonClick SendMessage   -4  Parameters is Error");
                    }
                    else if (sendTask.Result == -5)
                    {
                        Debug.LogError("ChatLogUITask::OnSendEnableButtonClick SendMessage   -5");
                        string str = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(StringConstId.ActiveInstance_NeedBjLevel, "ActiveInstance_NeedBjLevel").Value;
                        // string.Format fills the string's {0} placeholder with 20.
                        str = string.Format(str, 20);
                        TipsBoxTask.Show(str);
                    }
                    else if (sendTask.Result == -6)
                    {
                        Debug.LogError("ChatLogUITask::OnSendEnableButtonClick SendMessage   -6");
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(StringConstId.ChatBanned, "ChatBanned").Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(StringConstId.NetTaskFail).Value);
                    }
                }
            };
            task.Start();
            // Runs right after Start, whatever the outcome of the send.
            GameClient.instance.playerContext.ClearLastSendMessageTime();
        }

        private void OnChannelTipsToggleChange(UIToggle uiToggle)
        {
            Debug.Log("ChatLogUITask::OnWordTipsToggleChange");
            if (_blockUIInput || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Toggle names must match exactly, and an unknown name falls back to Word;
            // UpdateDynamicDataAndView then refreshes the view for the chosen channel.
            switch (uiToggle.name)
            {
                case "WordTipsToggle":
                    _mode = "Word";
                    _chatLogType = ChatLogItem.ChatLogType.Word;
                    break;
                case "SystemTipsToggle":
                      _mode = "System";
                      _chatLogType = ChatLogItem.ChatLogType.System;
                    break;
                case "SocietyTipsToggle":
                    _mode = "Society";
                    _chatLogType = ChatLogItem.ChatLogType.Society;
                    break;
                case "PrivateTipsToggle":
                    _mode = "Private";
                    _chatLogType = ChatLogItem.ChatLogType.Private;
                    break;
                default:
                    _mode = "Word";
                    _chatLogType = ChatLogItem.ChatLogType.Word;
                    break;
            }
            UpdateDynamicDataAndView();
        }

        //收到聊天请求
        private void OnUserChatInfoNtf(UserChatInfoNtf UserChatInfoNtf)
        {
            Debug.Log("ChatLogUITask::OnUserChatInfoNtf");
            // Notifications that arrive while the task is paused or stopped are dropped. Otherwise
            // the newest item is fetched from the player context and appended only when the Word
            // channel is shown.
            if (state != TaskState.Running) return;
            ChatLogItem chatLogItem = GameClient.instance.playerContext.GetOneChatLogItem();
            if (_chatLogType == ChatLogItem.ChatLogType.Word)
            {
                _chatLogUIController.AddChatLogs(chatLogItem);
            }
             
        }
        //收到系统通知
        private void OnSystemMessageNtf()
        {
            Debug.Log("ChatLogUITask::OnSystemMessageNtf");
            if (state != TaskState.Running) return;
            // System announcements take the same path as chat notifications: the item is fetched
            // from the player context and appended only under the Word channel.
            ChatLogItem chatLogItem = GameClient.instance.playerContext.GetOneChatLogItem();
            if (_chatLogType == ChatLogItem.ChatLogType.Word)
            {
                _chatLogUIController.AddChatLogs(chatLogItem);
            }
        }
    }
}
