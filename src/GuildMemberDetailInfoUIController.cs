/*
 * Shows one member's detail popup. SetGuildMemberDetailInfo resolves the portrait from the
 * member's team card id through spriteDict, fills the labels, and passes the record to
 * GuildMemberManageUIRoot. The close button and the five management actions raised by that
 * sub-panel are re-raised as this class's own events, so callers subscribe here rather than on the
 * sub-panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;
using Quaterex.ProjectM.Core;

public class GuildMemberDetailInfoUIController : UIControllerBase
{
    [AutoBind] public UIButton CloseButton;
    [AutoBind] public UISprite MemberSprite;
    [AutoBind] public UILabel MemberNameLabel;
    [AutoBind] public UILabel MemberLevelLabel;
    [AutoBind] public UILabel MemberFightPowerLabel;
    [AutoBind] public UILabel MemberSevenDayProvideExpLabel;
    [AutoBind] public UILabel MemberLastOnlineTimeLabel;
    [AutoBind] public GuildMemberManageUIController GuildMemberManageUIRoot;
   
    /// <summary>
    /// Raised by the close button; the popup does not hide itself in this class.
    /// </summary>
    [HideInInspector]
    public event System.Action EventOnCloseButtonClick;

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

    


    /// <summary>
    /// Subscribes to the manage sub-panel's five events once, when the object wakes.
    /// </summary>
    public void Awake() {
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
        GuildMemberManageUIRoot.EventOnBFireButtonClick += OnBFireButtonClick;
        GuildMemberManageUIRoot.EventOnCheckButtonClick += OnCheckButtonClick;
        GuildMemberManageUIRoot.EventOnDemiseButtonClick += OnDemiseButtonClick;
        GuildMemberManageUIRoot.EventOnDemotionButtonClick += OnDemotionButtonClick;
        GuildMemberManageUIRoot.EventOnPromotionButtonClick += OnPromotionButtonClick;
    }
    internal void SetGuildMemberDetailInfo(ProGuildMemberInfo proGuildMemberInfo, Dictionary<string, SpriteInfo> spriteDict) {
        string spriteName = null;
        string bigIconName = null;
        // The card id yields the sprite name through an out parameter; a null name means no
        // portrait was found.
        PlayerContext.GetDetailIconPicFromCardID(proGuildMemberInfo.BattleTeamCardId, out spriteName, out bigIconName);
        if (spriteName != null) {
            // spriteDict must hold the name, since its indexer throws KeyNotFoundException
            // otherwise.
            MemberSprite.atlas = spriteDict[spriteName].atlas;
            MemberSprite.spriteName = spriteDict[spriteName].spriteName;
        }
        else {
            // On failure the portrait keeps whatever sprite it showed before, and the labels are
            // still filled.
            Debug.LogError("GuildMemberDetailInfoUIController::SetGuildMemberDetailInfo SetGuildMemberDetailInfo fail BattleTeamCardId = " + proGuildMemberInfo.BattleTeamCardId);
        }
        MemberNameLabel.text = proGuildMemberInfo.Name; 
        MemberLevelLabel.text = proGuildMemberInfo.Level.ToString(); 
        MemberFightPowerLabel.text = proGuildMemberInfo.FightPower.ToString(); 
        MemberSevenDayProvideExpLabel.text = proGuildMemberInfo.SevenDayProvideExp.ToString();
        MemberLastOnlineTimeLabel.text = GuildDetailInfoUITak.GetTimeString(proGuildMemberInfo.LastOnlineTime);
        // Runs after the labels are set and hands the same member record to the management
        // sub-panel.
        GuildMemberManageUIRoot.SwitchModeWithPosition(proGuildMemberInfo);

    }
    private void OnCloseButtonClick(GameObject go) {
        if (EventOnCloseButtonClick != null) {
            EventOnCloseButtonClick();
        }
    }
    /// <summary>
    /// Each management handler re-raises its event only when it has a subscriber.
    /// </summary>
    private void OnBFireButtonClick() {
        if (EventOnBFireButtonClick != null) {
            EventOnBFireButtonClick();
        }
    }
    private void OnCheckButtonClick() {
        if (EventOnCheckButtonClick != null) {
            EventOnCheckButtonClick();
        }
    }
    private void OnDemiseButtonClick() {
        if (EventOnDemiseButtonClick != null) {
            EventOnDemiseButtonClick();
        }
    }
    private void OnDemotionButtonClick() {
        if (EventOnDemotionButtonClick != null) {
            EventOnDemotionButtonClick();
        }
    }
    private void OnPromotionButtonClick() {
        if (EventOnPromotionButtonClick != null) {
            EventOnPromotionButtonClick();
        }
    }
}
