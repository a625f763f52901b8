/*
 * Turns taps on the continue and stay buttons into two events for whoever handles the unlock tip.
 * ClearContext drops both subscribers, while the tap listeners added in Awake stay in place.
 */
using System;
using UnityEngine;

/// <summary>
/// The tips that a new instance is open: go there, or stay on this one.
/// </summary>
public class PveInstanceNextUnlockUIController : UIControllerBase
{
    [AutoBind]
    public UIButton ContinueButton;
    [AutoBind]
    public UIButton StayHereButton;

    public event Action eventOnContinueButtonClick;
    public event Action eventOnStayHereButtonClick;

    void Awake()
    {
        UIEventListener.Get(ContinueButton.gameObject).onClick += go =>
        {
            // The event is read at tap time, so a tap with no subscriber does nothing.
            if (eventOnContinueButtonClick != null)
            {
                eventOnContinueButtonClick();
            }
        };
        UIEventListener.Get(StayHereButton.gameObject).onClick += go =>
        {
            if (eventOnStayHereButtonClick != null)
            {
                eventOnStayHereButtonClick();
            }
        };
    }

    public override void ClearContext()
    {
        base.ClearContext();
        eventOnContinueButtonClick = null;
        eventOnStayHereButtonClick = null;
    }
}
