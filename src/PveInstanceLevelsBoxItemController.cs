using System;
using UnityEngine;

/// <summary>
/// A star box of a difficulty: the stars it needs and whether it can be taken or is taken.
/// </summary>
public class PveInstanceLevelsBoxItemController : UIControllerBase
{
    /// <summary>
    /// The values of ClientPveInstanceDifficultInfo.boxState.
    /// </summary>
    public enum BoxStateType : byte
    {
        Locked = 0,
        CanTake = 1,
        Taken = 2,
    }

    [AutoBind]
    public UILabel StarNumLabel;
    [AutoBind]
    public UILabel StateLabel;

    public int BoxItemId { get; private set; }
    public int BoxIndex { get; private set; }
    public int StarNum { get; private set; }
    public BoxStateType BoxState { get; private set; }

    public event Action<PveInstanceLevelsBoxItemController> EventOnClick;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick += go =>
        {
            if (EventOnClick != null)
            {
                EventOnClick(this);
            }
        };
    }

    public void SetBox(int boxItemId, int boxIndex, int starNum, BoxStateType boxState)
    {
        BoxItemId = boxItemId;
        BoxIndex = boxIndex;
        StarNum = starNum;
        StarNumLabel.text = starNum.ToString();
        SetBoxState(boxState);
    }

    public void SetBoxState(BoxStateType boxState)
    {
        BoxState = boxState;
        StateLabel.text = boxState.ToString();
    }
}
