/*
 * Hosts the guild list and guild creation panels behind a mode switch. Each public entry calls
 * SwitchMode, which first hides the creation panel through CleanMode and then shows it with money
 * and VIP level, but only for "Create". UpdateGuildList switches to "GuildList" and then forwards
 * the list to GuildListUIRoot.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildListAndCreateUIController : UIControllerBase
{
    [AutoBind] public GuildInfoUIController GuildListUIRoot;
    [AutoBind] public GuildCreatUIController GuildCreatUIRoot;
    [AutoBind] public UIButton MainUIButton;

    static Dictionary<string, int> bgp;
    [HideInInspector]
    public event System.Action EventOnMainUIButtonClick;

    public void Awake() {
        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;
    }

    internal void UpdateGuildList(List<Quaterex.ProjectM.Protocol.ProGuildBriefInfo> proGuildBriefInfo) {
        SwitchMode("GuildList");
        GuildListUIRoot.UpdateGuildList(proGuildBriefInfo);
    }

    internal void UpdateGuildDetailInfo(Quaterex.ProjectM.Protocol.ProGuildDetailInfo proGuildDetailInfo, Dictionary<string, Quaterex.ProjectM.Core.SpriteInfo> spriteDict) {
        SwitchMode("GuildDetailInfo");
    }

    /// <summary>
    /// money and vipLevel default to 0 and are read only in the "Create" case.
    /// </summary>
    void SwitchMode(string mode, int money = 0, int vipLevel = 0)
    {
        CleanMode();
        switch (mode) {
            case "GuildDetailInfo":
                break;
            case "Create":
                GuildCreatUIRoot.gameObject.SetActive(true);
                GuildCreatUIRoot.SetCreateGuildInfo(money, vipLevel);
                break;
            case "GuildList":
            // An unknown mode string lands here, so only the cleanup done by CleanMode takes
            // effect.
            default:
                break;

        }
    }

    internal void ShowGuildCreate(int money, int vipLevel) {
        SwitchMode("Create", money, vipLevel);
    }

    private void CleanMode()
    {
        GuildCreatUIRoot.HideAndClean();
    }



    private void OnMainUIButtonClick(UnityEngine.GameObject go) {
        if (EventOnMainUIButtonClick != null) {
            EventOnMainUIButtonClick();
        }
    }


}
