/*
 * Turns the rename panel's button clicks into events for the task that owns it. Awake wires each
 * of the three buttons once. Confirm passes the input's current text, and SetRandomName writes
 * into that same input. ClearContext drops all subscribers but leaves the button wiring, so clicks
 * do nothing until new handlers are added.
 */
using System;
using UnityEngine;

/// <summary>
/// The name-change panel: a name input, a random-name button, confirm and close. The mode
/// ("Normal" or "UserGuide") is kept for the task that opened it.
/// </summary>
public class RenameUIController : UIControllerBase
{
    [AutoBind]
    public UIInput NameInput;
    [AutoBind]
    public UIButton ConfirmButton;
    [AutoBind]
    public UIButton RandomButton;
    [AutoBind]
    public UIButton CloseButton;

    public event Action<string> EventOnConfirmButtonClick;
    public event Action EventOnRandomReNameButtonClick;
    public event Action EventOnCloseButtonClick;

    /// <summary>
    /// Starts as Normal; only SetMode changes it, and ClearContext leaves it unchanged.
    /// </summary>
    private string _mode = "Normal";

    private void Awake()
    {
        UIEventListener.Get(ConfirmButton.gameObject).onClick += delegate(GameObject go)
        {
            // The input is read when confirm is clicked, so whatever it holds then is sent,
            // including an empty string.
            if (EventOnConfirmButtonClick != null)
                EventOnConfirmButtonClick(NameInput.value);
        };
        UIEventListener.Get(RandomButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnRandomReNameButtonClick != null)
                EventOnRandomReNameButtonClick();
        };
        UIEventListener.Get(CloseButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnCloseButtonClick != null)
                EventOnCloseButtonClick();
        };
    }

    public override void ClearContext()
    {
        EventOnConfirmButtonClick = null;
        EventOnRandomReNameButtonClick = null;
        EventOnCloseButtonClick = null;
    }

    public void SetMode(string mode)
    {
        _mode = mode;
    }

    public string GetMode()
    {
        return _mode;
    }

    public void SetRandomName(string name)
    {
        // Overwrites whatever the player had typed; confirm then sends this name unless it is
        // edited.
        NameInput.value = name;
    }
}
