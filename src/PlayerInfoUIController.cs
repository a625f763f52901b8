/*
 * Fills the player info panel from values its caller passes in and turns the four button taps into
 * C# events. Each setter writes one label. The four countdown setters share GetCountDownText,
 * which measures against the client's current server time. Nothing in this class refreshes the
 * countdowns, so a label keeps its text until its setter is called again. ClearContext drops every
 * subscriber, while the tap listeners added in Awake stay in place.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Core;

/// <summary>
/// The player info panel over the main scene: the player's values, the energy and strength
/// countdowns, and the close, gallery, name-change and privilege buttons.
/// </summary>
public class PlayerInfoUIController : UIControllerBase
{
    [AutoBind]
    public UISprite CharacterHead;
    [AutoBind]
    public UILabel NameValueLabel;
    [AutoBind]
    public UILabel LevelValueLabel;
    [AutoBind]
    public UILabel VipValueLabel;
    [AutoBind]
    public UILabel EXPValueLabel;
    [AutoBind]
    public UILabel MoneyValueLabel;
    [AutoBind]
    public UILabel GoldValueLabel;
    [AutoBind]
    public UILabel EnergyValueLabel;
    [AutoBind]
    public UILabel EnergyNextIncTimeLabel;
    [AutoBind]
    public UILabel EnergyFullTimeLabel;
    [AutoBind]
    public UILabel StrengthValueLabel;
    [AutoBind]
    public UILabel StrengthNextIncTimeLabel;
    [AutoBind]
    public UILabel StrengthFullTimeLabel;
    [AutoBind]
    public UIButton CloseButton;
    [AutoBind]
    public UIButton GalleryButton;
    [AutoBind]
    public UIButton NameChangeButton;
    [AutoBind]
    public UIButton PrivilegeButton;

    public event Action EventOnCloseButtonClick;
    public event Action EventOnGalleryButtonClick;
    public event Action EventOnNameChangeButtonClick;
    public event Action EventOnPrivilegeButtonClick;

    private void Awake()
    {
        // Each listener reads its event when the tap happens, so handlers subscribed after Awake
        // still run. A tap with no subscriber does nothing, because the event is then null.
        UIEventListener.Get(CloseButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnCloseButtonClick != null)
                EventOnCloseButtonClick();
        };
        UIEventListener.Get(GalleryButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnGalleryButtonClick != null)
                EventOnGalleryButtonClick();
        };
        UIEventListener.Get(NameChangeButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnNameChangeButtonClick != null)
                EventOnNameChangeButtonClick();
        };
        UIEventListener.Get(PrivilegeButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnPrivilegeButtonClick != null)
                EventOnPrivilegeButtonClick();
        };
    }

    public override void ClearContext()
    {
        // Only the event subscribers are cleared. The labels keep their last values and the button
        // listeners from Awake remain, so a later subscription works again.
        EventOnCloseButtonClick = null;
        EventOnGalleryButtonClick = null;
        EventOnNameChangeButtonClick = null;
        EventOnPrivilegeButtonClick = null;
    }

    public void SetCharacterHead(SpriteInfo sprite)
    {
        CharacterHead.atlas = sprite.atlas;
        CharacterHead.spriteName = sprite.spriteName;
    }

    public void SetNameValueLabel(string name)
    {
        NameValueLabel.text = name;
    }

    public void SetLevelValueLabel(int level)
    {
        LevelValueLabel.text = level.ToString();
    }

    public void SetVipValueLabel(int vipLevel)
    {
        VipValueLabel.text = vipLevel.ToString();
    }

    /// <summary>
    /// Shown as current over maximum: 350 and 1000 give "350/1000". Energy and strength use the
    /// same form.
    /// </summary>
    public void SetEXPValueLabel(int curr, int max)
    {
        EXPValueLabel.text = string.Format("{0}/{1}", curr, max);
    }

    public void SetMoneyValueLabel(int money)
    {
        MoneyValueLabel.text = money.ToString();
    }

    public void SetGoldValueLabel(int gold)
    {
        GoldValueLabel.text = gold.ToString();
    }

    public void SetEnergyValueLabel(int curr, int max)
    {
        EnergyValueLabel.text = string.Format("{0}/{1}", curr, max);
    }

    public void SetStrengthValueLabel(int curr, int max)
    {
        StrengthValueLabel.text = string.Format("{0}/{1}", curr, max);
    }

    /// <summary>
    /// The argument is a server time, and the label shows the time left until it, not the time
    /// itself.
    /// </summary>
    public void SetEnergyNextIncTime(DateTime time)
    {
        EnergyNextIncTimeLabel.text = GetCountDownText(time);
    }

    public void SetEnergyFullTimeLabel(DateTime time)
    {
        EnergyFullTimeLabel.text = GetCountDownText(time);
    }

    public void SetStrengthNextIncTimeLabel(DateTime time)
    {
        StrengthNextIncTimeLabel.text = GetCountDownText(time);
    }

    public void SetStrengthFullTimeLabel(DateTime time)
    {
        StrengthFullTimeLabel.text = GetCountDownText(time);
    }

    /// <summary>
    /// The time left until the given server time as hh:mm:ss; a time already passed shows 00:00:00.
    /// </summary>
    private static string GetCountDownText(DateTime time)
    {
        // The difference is taken against the server clock, so the time passed in must be a server
        // time, not the device's.
        TimeSpan left = time - GameClient.instance.playerContext.CurrentServerTime;
        if (left < TimeSpan.Zero)
        {
            left = TimeSpan.Zero;
        }
        // Hours come from TotalHours, so they are not capped at 23 and may run past two digits: 26
        // hours 5 minutes 9 seconds left gives "26:05:09", and 45 minutes 30 seconds gives
        // "00:45:30". The cast drops the fraction of an hour, which the minutes and seconds
        // already carry.
        return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }
}
