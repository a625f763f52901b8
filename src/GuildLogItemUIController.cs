using UnityEngine;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;

/// <summary>
/// Row for one log entry with a time label and a message label; SwitchMode does nothing with its
/// argument. The message is the string "GuildEvent" + the event type's name, with the member's name.
/// </summary>
public class GuildLogItemUIController : UIControllerBase
{

    [AutoBind] public UILabel TimeLabel;
    [AutoBind] public UILabel MessageLabel;

    string _mode = string.Empty;

    public void Awake()
    {

    }
    public void SwitchMode(string mode)
    {

    }

    internal void SetGuildLogInfo(ProGuildEventInfo eventInfo)
    {
        TimeLabel.text = new System.DateTime(eventInfo.EventTime).ToString("yyyy-MM-dd HH:mm");
        string format = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildEvent" + (GuildEventType)eventInfo.EventType, "{0}").Value;
        MessageLabel.text = string.Format(format, eventInfo.MemberName);
    }
}
