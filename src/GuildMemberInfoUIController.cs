/*
 * Shows one guild member row. SetGuildMemberInfo keeps the record, sets the portrait and labels,
 * and shows at most one of three markers for time since last online and one of three title
 * backgrounds. The detail button raises EventOnDetailInfoButtonClick with this row, so a listener
 * reads the member from proGuildMemberInfo.
 */
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;
using Quaterex.ProjectM.Core;
using System.Collections.Generic;

public class GuildMemberInfoUIController : UIControllerBase
{
    /// <summary>
    /// The record from the latest SetGuildMemberInfo, read by whoever handles the detail click.
    /// </summary>
    public ProGuildMemberInfo proGuildMemberInfo;
    [AutoBind] public UIButton DetailInfoButton;
    [AutoBind] public UISprite MemberSprite;
    [AutoBind] public UILabel MemberNameLabel;
    [AutoBind] public UILabel MemberLevelLabel;
    [AutoBind] public UILabel MemberTotalProvideExpLabel;
    [AutoBind] public UILabel LastOnLineTimeLabel;

    [AutoBind] public GameObject TitleBG_CEO;
    [AutoBind] public GameObject TitleBG_VP;
    [AutoBind] public GameObject TitleBG_Staff;

    [AutoBind] public GameObject LastOnLineTime_Day;
    [AutoBind] public GameObject LastOnLineTime_Hour;
    [AutoBind] public GameObject LastOnLineTime_Minute;
    [HideInInspector]
    public event System.Action<GuildMemberInfoUIController> EventOnDetailInfoButtonClick;

    public void Awake() {
        UIEventListener.Get(DetailInfoButton.gameObject).onClick += OnDetailInfoButtonClick;
    }
    public void SetGuildMemberInfo(ProGuildMemberInfo _proGuildMemberInfo, Dictionary<string, SpriteInfo> spriteDict) {
        proGuildMemberInfo = _proGuildMemberInfo;

        string spriteName = null;
        string bigIconName = null;
        PlayerContext.GetDetailIconPicFromCardID(_proGuildMemberInfo.BattleTeamCardId, out spriteName, out bigIconName);
        if (spriteName != null) {
            // spriteDict must contain the name, since its indexer throws otherwise; a null name
            // instead logs an error and keeps the previous portrait.
            MemberSprite.atlas = spriteDict[spriteName].atlas;
            MemberSprite.spriteName = spriteDict[spriteName].spriteName;
        } else {
            Debug.LogError("GuildMemberInfoUIController::SetGuildMemberInfo SetGuildMemberInfo fail BattleTeamCardId = " + _proGuildMemberInfo.BattleTeamCardId);
        }

        MemberNameLabel.text = _proGuildMemberInfo.Name;
        MemberLevelLabel.text = _proGuildMemberInfo.Level.ToString();
        MemberTotalProvideExpLabel.text = _proGuildMemberInfo.TotalProvideExp.ToString();

        SetLastOnLineTime(_proGuildMemberInfo.LastOnlineTime);
        SetTitleInfo(_proGuildMemberInfo.TitleId);
    
    }

    private void SetLastOnLineTime(long lastOnlineTime)
    {
        // All three markers are hidden first, so a reused row never shows two.
        LastOnLineTime_Day.SetActive(false);
        LastOnLineTime_Hour.SetActive(false);
        LastOnLineTime_Minute.SetActive(false);

        // The value is read as DateTime ticks. A time later than the current server time leaves
        // every marker hidden and the label at its old text.
        System.DateTime lastTime = new System.DateTime(lastOnlineTime);
        if (lastTime > GameClient.instance.playerContext.CurrentServerTime)
            return;
        System.TimeSpan span = GameClient.instance.playerContext.CurrentServerTime - lastTime;
        // The largest whole unit wins: 2 days 5 hours shows "2" with the day marker, 3 hours 40
        // minutes shows "3" with the hour marker, 45 minutes shows "45", and under a minute shows
        // "0".
        if (span.Days >= 1) {
            LastOnLineTimeLabel.text = span.Days.ToString();
            LastOnLineTime_Day.SetActive(true);
        }
        else if (span.Hours >= 1) {
            LastOnLineTimeLabel.text = span.Hours.ToString();
            LastOnLineTime_Hour.SetActive(true);
        }
        else {
            LastOnLineTimeLabel.text = span.Minutes.ToString();
            LastOnLineTime_Minute.SetActive(true);
        }
    }

    private void SetTitleInfo(int titleId)
    {

        TitleBG_CEO.SetActive(false);
        TitleBG_VP.SetActive(false);
        TitleBG_Staff.SetActive(false);

        // Invalid, Staff and any unrecognised id all fall through to the staff background.
        switch (titleId)
        {
            case (int)GuildTitle.CEO:
                TitleBG_CEO.SetActive(true);
                break;
            case (int)GuildTitle.VP:
                TitleBG_VP.SetActive(true);
                break;
            case (int)GuildTitle.Invalid:
            case (int)GuildTitle.Staff:
            default:
                TitleBG_Staff.SetActive(true);
                break;
        }
    }
    private void OnDetailInfoButtonClick(GameObject go) {
        if (EventOnDetailInfoButtonClick != null) {
            EventOnDetailInfoButtonClick(this);
        }
    }
}
