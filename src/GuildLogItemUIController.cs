using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;

/// <summary>
/// Row for one log entry with a time label and a message label; SwitchMode does nothing with its
/// argument.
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
}
