/*
 * Relays the return and main-screen button clicks as events. Awake hooks both buttons once to
 * private handlers, which raise the matching event only when it has subscribers. ClearContext
 * clears the base context and both events, after which clicks reach nobody.
 */
using System;
using UnityEngine;

/// <summary>
/// The way back of a screen whose own controller this version lacks (ReturnButtonUITask): its return
/// and main-screen buttons.
/// </summary>
public class ReturnButtonUIController : UIControllerBase
{
    [AutoBind]
    public UIButton ReturnButton;

    [AutoBind]
    public UIButton MainUIButton;

    [HideInInspector]
    public event Action EventOnReturnButtonClick;

    [HideInInspector]
    public event Action EventOnMainUIButtonClick;

    void Awake()
    {
        // Hooked once in Awake; replacing subscribers later needs no rewiring, since the handlers
        // read the events at click time.
        UIEventListener.Get(ReturnButton.gameObject).onClick += OnReturnButtonClick;
        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;
    }

    public override void ClearContext()
    {
        base.ClearContext();
        EventOnReturnButtonClick = null;
        EventOnMainUIButtonClick = null;
    }

    private void OnReturnButtonClick(GameObject go)
    {
        if (EventOnReturnButtonClick != null)
        {
            EventOnReturnButtonClick();
        }
    }

    private void OnMainUIButtonClick(GameObject go)
    {
        if (EventOnMainUIButtonClick != null)
        {
            EventOnMainUIButtonClick();
        }
    }
}
