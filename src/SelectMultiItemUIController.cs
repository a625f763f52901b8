/*
 * Displays a quantity picker and reports its buttons as events, leaving all counting to the
 * listener. The minus and plus buttons both go through OnStep, which raises one event with -1 or
 * +1. The listener must compute the new quantity and cost and write them back with the Set
 * methods. Confirm and cancel carry no values.
 */
using System;
using UnityEngine;

/// <summary>
/// A quantity picker: the purchases made of the cap, the quantity with its -1 and +1 steps, the total
/// cost, and confirm and cancel.
/// </summary>
public class SelectMultiItemUIController : UIControllerBase
{
    [AutoBind]
    public UILabel ReleaseTimesValueLabel;
    [AutoBind]
    public UILabel NumberValueLabel;
    [AutoBind]
    public UILabel TotalCostGoldValueLabel;
    [AutoBind]
    public UIButton SubButton;
    [AutoBind]
    public UIButton AddButton;
    [AutoBind]
    public UIButton ConfirmButton;
    [AutoBind]
    public UIButton CancelButton;

    public event Action EventOnConfirmButtonClick;
    public event Action EventOnCancelButtonClick;

    /// <summary>
    /// The step asked: -1 or +1.
    /// </summary>
    public event Action<int> EventOnUpdateBuyNumButtonClick;

    private void Awake()
    {
        // Both buttons share one event, and the sign of the argument tells them apart.
        UIEventListener.Get(SubButton.gameObject).onClick += go => OnStep(-1);
        UIEventListener.Get(AddButton.gameObject).onClick += go => OnStep(1);
        UIEventListener.Get(ConfirmButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnConfirmButtonClick != null)
                EventOnConfirmButtonClick();
        };
        UIEventListener.Get(CancelButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnCancelButtonClick != null)
                EventOnCancelButtonClick();
        };
    }

    public void SetReleaseTimesValueLabel(int count, int countMax)
    {
        // For example, a count of 2 and a countMax of 5 show "2/5"; no range is checked here.
        ReleaseTimesValueLabel.text = string.Format("{0}/{1}", count, countMax);
    }

    public void SetNumberValueLabel(int number)
    {
        NumberValueLabel.text = number.ToString();
    }

    public void SetTotalCostGoldValueLabel(int gold)
    {
        // Shows the number as given; the caller computes the total.
        TotalCostGoldValueLabel.text = gold.ToString();
    }

    /// <summary>
    /// A step with no subscriber is dropped, so the quantity shown stays as it was.
    /// </summary>
    private void OnStep(int step)
    {
        if (EventOnUpdateBuyNumButtonClick != null)
        {
            EventOnUpdateBuyNumButtonClick(step);
        }
    }
}
