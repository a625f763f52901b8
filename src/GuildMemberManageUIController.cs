using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

/// <summary>
/// The manage buttons of the member popup; which of them show depends on the player's title and
/// the member's (TitleId 1 leader, 2 vice leader, any other staff).
/// </summary>
public class GuildMemberManageUIController : UIControllerBase
{
    [AutoBind] public UIButton BFireButton;
    [AutoBind] public UIButton CheckButton;
    [AutoBind] public UIButton DemiseButton;
    [AutoBind] public UIButton DemotionButton;
    [AutoBind] public UIButton PromotionButton;

    [HideInInspector]
    public event System.Action EventOnBFireButtonClick;
    [HideInInspector]
    public event System.Action EventOnCheckButtonClick;
    [HideInInspector]
    public event System.Action EventOnDemiseButtonClick;
    [HideInInspector]
    public event System.Action EventOnDemotionButtonClick;
    [HideInInspector]
    public event System.Action EventOnPromotionButtonClick;

    public void Awake() {
        UIEventListener.Get(BFireButton.gameObject).onClick += go => Raise(EventOnBFireButtonClick);
        UIEventListener.Get(CheckButton.gameObject).onClick += go => Raise(EventOnCheckButtonClick);
        UIEventListener.Get(DemiseButton.gameObject).onClick += go => Raise(EventOnDemiseButtonClick);
        UIEventListener.Get(DemotionButton.gameObject).onClick += go => Raise(EventOnDemotionButtonClick);
        UIEventListener.Get(PromotionButton.gameObject).onClick += go => Raise(EventOnPromotionButtonClick);
    }

    /// <summary>
    /// On another member: anyone may look at the member's team; the leader promotes staff, demotes
    /// vice leaders, hands over the lead and fires; a vice leader fires staff. None on the player's own row.
    /// </summary>
    internal void SwitchModeWithPosition(ProGuildMemberInfo proGuildMemberInfo) {
        PlayerContext playerContext = GameClient.instance.playerContext;
        ProGuildMemberInfo self = playerContext.GuildCtx.GetMemberInfoByName(playerContext.bjName);
        bool isOther = self != null && self.UserId != proGuildMemberInfo.UserId;
        bool isCEO = isOther && self.TitleId == (int)GuildTitle.CEO;
        bool isStaff = proGuildMemberInfo.TitleId != (int)GuildTitle.CEO && proGuildMemberInfo.TitleId != (int)GuildTitle.VP;
        CheckButton.gameObject.SetActive(isOther);
        PromotionButton.gameObject.SetActive(isCEO && isStaff);
        DemotionButton.gameObject.SetActive(isCEO && proGuildMemberInfo.TitleId == (int)GuildTitle.VP);
        DemiseButton.gameObject.SetActive(isCEO);
        BFireButton.gameObject.SetActive(isCEO || (isOther && self.TitleId == (int)GuildTitle.VP && isStaff));
    }

    private static void Raise(System.Action evt) {
        if (evt != null) {
            evt();
        }
    }
}
