using UnityEngine;

/// <summary>
/// Create panel: the gold and VIP level a guild costs, the name input, and the create button,
/// which reports the name typed.
/// </summary>
public class GuildCreatUIController : UIControllerBase
{
    [AutoBind] public UIButton CreateButton;
    [AutoBind] public UIInput GuildNameUIInput;
    [AutoBind] public UILabel CostLabel;
    [AutoBind] public UILabel VIPLevelLabel;

    [HideInInspector]
    public event System.Action<string> EventOnCreateButtonClick;

    public void Awake() {
        UIEventListener.Get(CreateButton.gameObject).onClick += OnCreateButtonClick;
    }

    internal void SetCreateGuildInfo(int money, int vipLevel) {
        CostLabel.text = money.ToString();
        VIPLevelLabel.text = vipLevel.ToString();
    }

    internal void HideAndClean() {
        GuildNameUIInput.value = string.Empty;
        gameObject.SetActive(false);
    }

    private void OnCreateButtonClick(GameObject go) {
        if (EventOnCreateButtonClick != null) {
            EventOnCreateButtonClick(GuildNameUIInput.value);
        }
    }
}
