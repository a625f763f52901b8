/*
 * Runs the chat log window. AddChatLogs takes an item from a pool of line objects (or clones the
 * prefab), formats the line, queues it and schedules a restack. Each line sits below the one
 * before it, starting at the prefab position. Update then trims the queue to ChatLogMaxLength and
 * moves the scrollbar to an end while the view sits near one. The send buttons follow a cooldown,
 * input has line breaks stripped, masked words are replaced on send, and button and channel toggle
 * actions are forwarded as events.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatLogUIController : UIControllerBase
{
    /// <summary>
    /// Visible lines in display order, oldest first, so Dequeue removes the oldest line.
    /// </summary>
    private Queue<ChatLogItemUIController> chatLogItemUICtrls = new Queue<ChatLogItemUIController>();
    /// <summary>
    /// Hidden line objects kept for reuse; the last one added is handed out first.
    /// </summary>
    private List<ChatLogItemUIController> chatLogItemUICtrlPool = new List<ChatLogItemUIController>();

    public event Action EventOnCloseButtonClick;
    public event Action<string> EventOnSendEnableButtonClick;
    public event Action EventOnSendDisableButtonClick;
    public event Action<UIToggle> EventOnChannelTipsToggleChange;

    [AutoBind]
    public UIToggle WordTipsToggle;
    [AutoBind]
    public UIToggle SocietyTipsToggle;
    [AutoBind]
    public UIToggle PrivateTipsToggle;
    [AutoBind]
    public UIToggle SystemTipsToggle;
    [AutoBind]
    public UIButton CloseButton;
    [AutoBind]
    public UIButton SendEnableButton;
    [AutoBind]
    public UIButton SendDisableButton;
    [AutoBind]
    public UIScrollBar ChatLogScrollBar;
    [AutoBind]
    public UIScrollView ChatLogScrollView;
    private UIPanel chatLogScrollViewPanel;
    [AutoBind]
    public UIInput ChatInput;
    [AutoBind]
    public UILabel GapTimeLabel;
    [AutoBind]
    public GameObject ChatLogUIItemUIPrefab;

    /// <summary>
    /// Maximum number of lines kept; older ones go back to the pool.
    /// </summary>
    private const int ChatLogMaxLength = 50;
    /// <summary>
    /// Send cooldown in seconds.
    /// </summary>
    private const int SendGapTime = 10;
    /// <summary>
    /// Extra height added below each label when stacking lines.
    /// </summary>
    private const int ChatLogLabelLineSpacing = 8;
    /// <summary>
    /// After RePostion, the total height of all stacked lines including spacing.
    /// </summary>
    private int lastChatLogPostionsY = 0;
    private float lastChatLogPostionsYToAutoRoll;

    public ChatLogUIController()
    {

    }
    void Awake()
    {
        UIEventListener.Get(this.CloseButton.gameObject).onClick += OnCloseButtonClick;
        UIEventListener.Get(this.SendEnableButton.gameObject).onClick += OnSendEnableButtonClick;
        UIEventListener.Get(this.SendDisableButton.gameObject).onClick += OnSendDisableButtonClick;
        
        EventDelegate.Add(this.WordTipsToggle.onChange, this.OnWordTipsToggleChange);
        EventDelegate.Add(this.SocietyTipsToggle.onChange, this.OnSocietyTipsToggleChange);
        EventDelegate.Add(this.PrivateTipsToggle.onChange, this.OnPrivateTipsToggleChange);
        EventDelegate.Add(this.SystemTipsToggle.onChange, this.OnSystemTipsToggleChange);
        EventDelegate.Add(this.ChatInput.onChange, this.OnInputUIChange);
    }

    public override void ClearContext()
    {
        this.EventOnCloseButtonClick = null;
        this.EventOnSendEnableButtonClick = null;
        this.EventOnSendDisableButtonClick = null;
        this.EventOnChannelTipsToggleChange = null;
    }

    private string _mode = string.Empty;
    private bool isAotuRollToLast = true;
    /// <summary>
    /// Starts true and is set again by every add or init, so a scroll pass follows each change.
    /// </summary>
    bool IsNeedUpdateView = true;
    protected override void Update()
    {
        base.Update();

        // Runs only while the scrollbar is near an end; otherwise the flag stays set until the
        // user scrolls back near an end.
        if (IsAutoRollToLast && IsNeedUpdateView)
        {
            IsNeedUpdateView = false;
            CheckAndRePosition();
        }
    }

    private void CheckAndRePosition()
    {
        if (chatLogItemUICtrls.Count > ChatLogMaxLength)
        {
            // Trims the oldest lines, e.g. 53 queued lines free the three oldest.
            while (chatLogItemUICtrls.Count > ChatLogMaxLength)
            {
                FreeChatLogUICtrl(chatLogItemUICtrls.Dequeue());
            }
        }

        // Queued after the RePostion call that AddChatLogs queued, so the scroll view is refreshed
        // from the new positions.
        ExcuteNextUpdate(() =>
        {
            this.ChatLogScrollView.UpdatePosition();
            this.ChatLogScrollView.UpdateScrollbars();

            // If all lines fit in the panel's view height the scrollbar goes to 0, otherwise to 1;
            // e.g. a 400-high view with 350 of lines gives 0, with 600 gives 1.
            if (lastChatLogPostionsY <= LastChatLogPostionsYToAutoRoll)
            {
                ChatLogScrollBar.value = 0;
            }
            else
            {
                ChatLogScrollBar.value = 1;
            }
        });
    }

    public void UpdateSendButtonState(float lastSecond, bool isCanSned = false)
    {
        if (lastSecond <= SendGapTime)
        {
            // Shows the whole seconds left, e.g. 3.7 seconds since the last send shows "7", and
            // exactly 10 shows "0".
            GapTimeLabel.text = (SendGapTime - (int)lastSecond).ToString();
        }

        // Sending is allowed only after more than SendGapTime seconds, whatever value is passed
        // in.
        isCanSned = lastSecond > SendGapTime;

        SendEnableButton.gameObject.SetActive(isCanSned);
        SendDisableButton.gameObject.SetActive(!isCanSned);
    }

    public void InitChatLog(List<ChatLogItem> chatLogs)
    {
        // Frees all current lines before adding the new set, so the log is replaced, not appended.
        ClearChatLogs();

        foreach (var item in chatLogs)
        {
            AddChatLogs(item);
        }

        IsNeedUpdateView = true;
    }

    public void AddChatLogs(ChatLogItem chatLogItem)
    {
        var tmpCtrl = AllocateChatLogUICtrl();

        // Only Word and Society lines get text; other types get no SetContent call and keep the
        // text the item already had.
        if (chatLogItem.chatMessageType == ChatLogItem.ChatLogType.Word)
        {
            // NGUI color tags: the channel name in red brackets, the sender in cyan, then a colon
            // and the content; [-] ends each color.
            tmpCtrl.SetContent(string.Format("[FF0000][{0}][-] [00FFFF]{1}[-]:{2}", chatLogItem.GetChanleName(), chatLogItem.userMessage.FromUserName, chatLogItem.GetContent()));
        }
        else if (chatLogItem.chatMessageType == ChatLogItem.ChatLogType.Society)
        {
            tmpCtrl.SetContent(string.Format("[FF0000][{0}][-]:{1}", chatLogItem.GetChanleName(), chatLogItem.GetContent()));
        }

        chatLogItemUICtrls.Enqueue(tmpCtrl);

        // Restacking is queued rather than done now, so it runs after this call returns.
        ExcuteNextUpdate( ()=> { RePostion(); });
        IsNeedUpdateView = true;
    }

    private void RePostion()
    {
        // Restacks from the prefab position down: with label heights 30 and 22 plus 8 spacing
        // each, the lines sit at y, y-38 and y-68.
        lastChatLogPostionsY = 0;

        foreach (var ctrl in chatLogItemUICtrls)
        {
            ctrl.transform.localScale = Vector3.one;
            ctrl.transform.localPosition = new Vector3(ChatLogUIItemUIPrefab.transform.localPosition.x, ChatLogUIItemUIPrefab.transform.localPosition.y - lastChatLogPostionsY, 0);
            lastChatLogPostionsY += GetLabeHeight(ctrl);
        }
    }

    private int GetLabeHeight(ChatLogItemUIController itemCtrl)
    {
        var chatlog = itemCtrl.GetComponent<UILabel>();
        if (chatlog != null)
        {
            // Sizes the click collider to 702 wide and the label height plus spacing, matching the
            // step used for stacking.
            itemCtrl.GetComponent<BoxCollider>().size = new Vector2(702, chatlog.height + ChatLogLabelLineSpacing);
            return chatlog.height + ChatLogLabelLineSpacing;
        }
        // An item without a UILabel adds no height, so the next line overlaps it.
        return 0;
    }

    void ClearChatLogs()
    {
        foreach (ChatLogItemUIController ctrl in chatLogItemUICtrls)
        {
            FreeChatLogUICtrl(ctrl);
        }
        chatLogItemUICtrls.Clear();

        lastChatLogPostionsY = 0;
    }

    private void FreeChatLogUICtrl(ChatLogItemUIController ctrl)
    {
        // Freed lines lose their text and are hidden before going back to the pool.
        ctrl.SetContent(string.Empty);
        ctrl.gameObject.SetActive(false);

        chatLogItemUICtrlPool.Add(ctrl);
    }

    private ChatLogItemUIController AllocateChatLogUICtrl()
    {
        if (chatLogItemUICtrlPool.Count > 0)
        {
            // 从内存相邻的最后一个位置开始删除， 节约时间。
            var poolCtrl = chatLogItemUICtrlPool[chatLogItemUICtrlPool.Count - 1];
            chatLogItemUICtrlPool.Remove(poolCtrl);

            // Pooled items are reparented under the prefab's parent so they stack with the other
            // lines.
            poolCtrl.gameObject.transform.parent = ChatLogUIItemUIPrefab.transform.parent;
            poolCtrl.gameObject.SetActive(true);

            return poolCtrl;
        }

        // With an empty pool a new line is cloned from the prefab.
        var tmpGo = Instantiate(ChatLogUIItemUIPrefab) as GameObject;
        var tmpCtrl = tmpGo.GetComponent<ChatLogItemUIController>();
        tmpCtrl.gameObject.transform.parent = ChatLogUIItemUIPrefab.transform.parent;
        tmpCtrl.gameObject.SetActive(true);

        return tmpCtrl;
    }

    private void OnInputUIChange()
    {
        // Removes CRLF first, then lone LF, so the input stays on one line; a lone CR is kept.
        string afterReplaceUserInput = ChatInput.value.Replace("\r\n", string.Empty).Replace("\n", string.Empty);
        ChatInput.value = afterReplaceUserInput;
    }

    void OnCloseButtonClick(GameObject go)
    {
        if (this.EventOnCloseButtonClick != null)
        {
            this.EventOnCloseButtonClick();
        }
    }

    void OnSendEnableButtonClick(GameObject go)
    {
        if (this.EventOnSendEnableButtonClick != null)
        {
            // 敏感词过滤
            string afterReplacedWord = LogicDataHelper.ConfigDataLoader.CheckAndReplaceMaskWordInfo(ChatInput.value);
            this.EventOnSendEnableButtonClick(afterReplacedWord);

            ChatInput.value = null;
        }
    }

    void OnSendDisableButtonClick(GameObject go)
    {
        if (this.EventOnSendDisableButtonClick != null)
        {
            this.EventOnSendDisableButtonClick();
        }
    }

    void OnWordTipsToggleChange()
    {
        // Toggle changes fire for both on and off; only the toggle that turns on raises the
        // channel event.
        if (!WordTipsToggle.value)
        {
            return;
        }

        if (this.EventOnChannelTipsToggleChange != null)
        {
            this.EventOnChannelTipsToggleChange(WordTipsToggle);
        }
    }

    void OnSocietyTipsToggleChange()
    {
        if (!SocietyTipsToggle.value)
        {
            return;
        }

        if (this.EventOnChannelTipsToggleChange != null)
        {
            this.EventOnChannelTipsToggleChange(SocietyTipsToggle);
        }
    }

    void OnPrivateTipsToggleChange()
    {
        if (!this.PrivateTipsToggle.value)
        {
            return;
        }

        if (this.EventOnChannelTipsToggleChange != null)
        {
            this.EventOnChannelTipsToggleChange(this.PrivateTipsToggle);
        }
    }

    void OnSystemTipsToggleChange()
    {
        if (!this.SystemTipsToggle.value)
        {
            return;
        }

        if (this.EventOnChannelTipsToggleChange != null)
        {
            this.EventOnChannelTipsToggleChange(this.SystemTipsToggle);
        }
    }

    void OnChannelTipsToggleChange()
    {
        if (this.EventOnChannelTipsToggleChange != null)
        {
            this.EventOnChannelTipsToggleChange(this.WordTipsToggle);
        }
    }

    private UIPanel ChatLogScrollViewPanel
    {
        get
        {
            // Looked up on first use and cached.
            if (chatLogScrollViewPanel == null)
            {
                chatLogScrollViewPanel = ChatLogScrollView.transform.GetComponent<UIPanel>();
            }
            return chatLogScrollViewPanel;
        }
        set
        {
            chatLogScrollViewPanel = value;
        }

    }

    bool IsAutoRollToLast
    {
        get
        {
            // True when the scrollbar is within 2% of either end, e.g. 0.99 or 0.01, but not 0.5.
            return ChatLogScrollBar.value >= 0.98f || ChatLogScrollBar.value <= 0.02f;
        }
        set
        {
            isAotuRollToLast = value;
        }
    }

    float LastChatLogPostionsYToAutoRoll
    {
        get
        {
            // Refreshed from the panel's view height on each read; without a panel the last stored
            // value, initially 0, is returned.
            if (ChatLogScrollViewPanel != null)
            {
                lastChatLogPostionsYToAutoRoll = ChatLogScrollViewPanel.GetViewSize().y;
            }
            return lastChatLogPostionsYToAutoRoll;
        }
        set { lastChatLogPostionsYToAutoRoll = value; }
    }

    ChatLogItem.ChatLogType _lastChatLogType;

}
