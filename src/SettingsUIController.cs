/*
 * Connects the settings screen's widgets to events for its task. Awake closes the coupon dialog,
 * wires six buttons through OnClick and five toggles through OnChange, and makes the coupon commit
 * button pass the input text. Writes from the task go through SetValue, which sets _settingValue
 * around the write so the toggle's change callback does not report it back as a user change.
 * ClearContext empties every event, after which clicks and toggle changes reach nobody.
 */
using System;
using UnityEngine;

/// <summary>
/// The settings screen: five toggles, the version, the announcement, coupon, forum, relogin and
/// main-screen buttons, and the coupon dialog with its input.
/// </summary>
public class SettingsUIController : UIControllerBase
{
    [AutoBind]
    public UIToggle MusicToggle;
    [AutoBind]
    public UIToggle SoundToggle;
    [AutoBind]
    public UIToggle ShopToggle;
    [AutoBind]
    public UIToggle StrengthToggle;
    [AutoBind]
    public UIToggle StrengthFullToggle;
    [AutoBind]
    public UILabel ClientVersionSeqLabel;
    [AutoBind]
    public UIButton AnnouncementButton;
    [AutoBind]
    public UIButton CouponButton;
    [AutoBind]
    public UIButton ForumButton;
    [AutoBind]
    public UIButton RLoginButton;
    [AutoBind]
    public UIButton MainUIButton;
    [AutoBind]
    public GameObject CouponDialog;
    [AutoBind("CouponDialog/CouponInput")]
    public UIInput CouponInput;
    [AutoBind("CouponDialog/CouponCommitButton")]
    public UIButton CouponCommitButton;
    [AutoBind("CouponDialog/CouponCancelButton")]
    public UIButton CouponCancelButton;

    public event Action EventOnAnnouncementButtonClick;
    public event Action EventOnCouponButtonClick;
    public event Action EventOnForumButtonClick;
    public event Action EventOnRLoginButtonClick;
    public event Action EventOnMainUIButtonClick;
    public event Action EventOnCouponCancelBottonClick;
    public event Action<string> EventOnCouponCommitBottonClick;
    public event Action<bool> EventOnMusicToggleChange;
    public event Action<bool> EventOnSoundToggleChange;
    public event Action<bool> EventOnShopToggleChange;
    public event Action<bool> EventOnStrengthToggleChange;
    public event Action<bool> EventOnStrengthFullToggleChange;

    /// <summary>
    /// Set while a value is written from the task, so the write does not come back as a change.
    /// </summary>
    private bool _settingValue;

    private void Awake()
    {
        // The coupon dialog is closed until its button opens it.
        CouponDialog.SetActive(false);
        // OnClick gets a function that returns the event, not the event itself. Reading the event
        // here would copy its current value, which is null in Awake, and handlers added later
        // would be missed.
        OnClick(AnnouncementButton, () => EventOnAnnouncementButtonClick);
        OnClick(CouponButton, () => EventOnCouponButtonClick);
        OnClick(ForumButton, () => EventOnForumButtonClick);
        OnClick(RLoginButton, () => EventOnRLoginButtonClick);
        OnClick(MainUIButton, () => EventOnMainUIButtonClick);
        OnClick(CouponCancelButton, () => EventOnCouponCancelBottonClick);
        // The input is read at click time and passed on, possibly empty.
        UIEventListener.Get(CouponCommitButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnCouponCommitBottonClick != null)
                EventOnCouponCommitBottonClick(CouponInput.value);
        };
        OnChange(MusicToggle, () => EventOnMusicToggleChange);
        OnChange(SoundToggle, () => EventOnSoundToggleChange);
        OnChange(ShopToggle, () => EventOnShopToggleChange);
        OnChange(StrengthToggle, () => EventOnStrengthToggleChange);
        OnChange(StrengthFullToggle, () => EventOnStrengthFullToggleChange);
    }

    /// <summary>
    /// The handler is called twice, once to check for subscribers and once to get the delegate to
    /// invoke, so it always sees the current subscribers.
    /// </summary>
    private static void OnClick(UIButton button, Func<Action> handler)
    {
        UIEventListener.Get(button.gameObject).onClick += delegate(GameObject go)
        {
            if (handler() != null)
                handler()();
        };
    }

    /// <summary>
    /// This is an instance method because the callback reads _settingValue. The toggle's value is
    /// read when the change fires, so listeners get the new state.
    /// </summary>
    private void OnChange(UIToggle toggle, Func<Action<bool>> handler)
    {
        EventDelegate.Add(toggle.onChange, delegate()
        {
            // While _settingValue is true the change came from SetValue, so it is dropped.
            if (!_settingValue && handler() != null)
                handler()(toggle.value);
        });
    }

    /// <summary>
    /// The Awake wiring stays in place; its closures read the events when fired, so after clearing
    /// they find null and do nothing.
    /// </summary>
    public override void ClearContext()
    {
        base.ClearContext();
        EventOnAnnouncementButtonClick = null;
        EventOnCouponButtonClick = null;
        EventOnForumButtonClick = null;
        EventOnRLoginButtonClick = null;
        EventOnMainUIButtonClick = null;
        EventOnCouponCancelBottonClick = null;
        EventOnCouponCommitBottonClick = null;
        EventOnMusicToggleChange = null;
        EventOnSoundToggleChange = null;
        EventOnShopToggleChange = null;
        EventOnStrengthToggleChange = null;
        EventOnStrengthFullToggleChange = null;
    }

    public void SetMusicValue(bool isOn) { SetValue(MusicToggle, isOn); }
    public void SetSoundValue(bool isOn) { SetValue(SoundToggle, isOn); }
    public void SetEnergyFullValue(bool isOn) { SetValue(ShopToggle, isOn); }
    public void SetStrengthValue(bool isOn) { SetValue(StrengthToggle, isOn); }
    public void SetStrengthFullValue(bool isOn) { SetValue(StrengthFullToggle, isOn); }

    private void SetValue(UIToggle toggle, bool isOn)
    {
        // UIToggle raises onChange during the assignment, so the flag must be set before it and
        // cleared after it for OnChange to ignore the write.
        _settingValue = true;
        toggle.value = isOn;
        _settingValue = false;
    }

    public void SetClientVersionSeq(string versionSeq)
    {
        ClientVersionSeqLabel.text = versionSeq;
    }

    public void ShowCouponDialog(bool isShow)
    {
        CouponDialog.SetActive(isShow);
        // The input is cleared on both show and hide, so a reopened dialog starts empty.
        CouponInput.value = string.Empty;
    }
}
