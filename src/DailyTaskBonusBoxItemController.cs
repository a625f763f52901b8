using System;
using UnityEngine;

/// <summary>
/// One bonus box of the daily task panel: locked until enough daily rewards are taken, then open to
/// take, then taken.
/// </summary>
public class DailyTaskBonusBoxItemController : UIControllerBase
{
    public enum BonusBoxState
    {
        Locked,
        CanOpen,
        Opened,
    }

    [AutoBind]
    public UISprite BoxSprite;
    [AutoBind]
    public UILabel AchieveNumLabel;

    public event Action EventOnBoxClick;

    public BonusBoxState BoxState { get; private set; }

    private void Awake()
    {
        UIEventListener.Get(BoxSprite.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnBoxClick != null)
                EventOnBoxClick();
        };
    }

    public override void ClearContext()
    {
        base.ClearContext();
        EventOnBoxClick = null;
    }

    public void SetBoxState(BonusBoxState state, int achieveNum)
    {
        BoxState = state;
        AchieveNumLabel.text = achieveNum.ToString();
    }
}
