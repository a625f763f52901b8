/*
 * One guild row: SetGuildItemInfo keeps the guild id and fills the labels, and the join button
 * raises EventOnJoinButtonClick with that id.
 */
using UnityEngine;

public class GuildItemUIController : UIControllerBase
{
    [AutoBind] public UIButton JoinButton;
    [AutoBind] public UILabel GuildName;
    [AutoBind] public UILabel GuildLevel;
    [AutoBind] public UILabel GuildTotalPower;
    [AutoBind] public UILabel GuildCEOName;
    [AutoBind] public UILabel GuildCEOLevel;
    [AutoBind] public UILabel MemberCount;
   
    /// <summary>
    /// Holds the id from the latest SetGuildItemInfo; it is null before the first call.
    /// </summary>
    private string GuildId;

    [HideInInspector]
    public event System.Action<string> EventOnJoinButtonClick;

    public void Awake() {
        UIEventListener.Get(JoinButton.gameObject).onClick += OnJoinButtonClick;
    }

    internal void SetGuildItemInfo(Quaterex.ProjectM.Protocol.ProGuildBriefInfo proGuildBriefInfo) {
        GuildId = proGuildBriefInfo.GuildId;
        GuildName.text = proGuildBriefInfo.GuildName;
        GuildLevel.text = proGuildBriefInfo.GuildLevel.ToString();
        GuildTotalPower.text = proGuildBriefInfo.GuildFightPower.ToString();
        GuildCEOName.text = proGuildBriefInfo.CEOName;
        GuildCEOLevel.text = proGuildBriefInfo.CEOLevel.ToString();
        // Shows count over max; for example, 12 and 30 give "12/30".
        MemberCount.text = string.Format("{0}/{1}", proGuildBriefInfo.GuildMemberCount, proGuildBriefInfo.GuildMemberMax);

    }

    /// <summary>
    /// Fires only with a subscriber, and passes the stored id rather than the clicked GameObject.
    /// </summary>
    private void OnJoinButtonClick(GameObject go) {
        if (EventOnJoinButtonClick != null) {
            EventOnJoinButtonClick(GuildId);
        }
    }

}
