/*
 * Fills the level-up labels and forwards the two button clicks to events that the owner subscribes
 * to. ShowExpressLevelUpUI hides the feature group, so ShowNewSystemOpenUI must be called after it
 * for a feature to appear. ClearContext drops every subscriber of both events.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's level-up after a fight or sweep: old and new level and, at a level that opens a
/// feature, its name with a way to the main scene.
/// </summary>
public class ExpressLevelUpUIController : UIControllerBase
{
    [AutoBind]
    public UILabel OldLevelLabel;
    [AutoBind]
    public UILabel NewLevelLabel;
    [AutoBind]
    public GameObject NewSystemOpenRoot;
    [AutoBind("NewSystemOpenRoot/FunctionNameLabel")]
    public UILabel FunctionNameLabel;
    [AutoBind]
    public UIButton ConfirmButton;
    [AutoBind("NewSystemOpenRoot/MainSceneButton")]
    public UIButton MainSceneButton;

    public event Action EventOnConfirmButtonClick;
    public event Action EventOnMainSceneButtonClick;

    void Awake()
    {
        // The lambda reads the event at click time, so subscribers added after Awake are reached,
        // and a click with no subscriber does nothing.
        UIEventListener.Get(ConfirmButton.gameObject).onClick += go =>
        {
            if (EventOnConfirmButtonClick != null)
            {
                EventOnConfirmButtonClick();
            }
        };
        UIEventListener.Get(MainSceneButton.gameObject).onClick += go =>
        {
            if (EventOnMainSceneButtonClick != null)
            {
                EventOnMainSceneButtonClick();
            }
        };
    }

    public override void ClearContext()
    {
        base.ClearContext();
        // Clearing after the base call leaves a reused view raising nothing to its previous owner.
        EventOnConfirmButtonClick = null;
        EventOnMainSceneButtonClick = null;
    }

    public void ShowExpressLevelUpUI(int oldLevel, int newLevel)
    {
        OldLevelLabel.text = oldLevel.ToString();
        NewLevelLabel.text = newLevel.ToString();
        // Reset on every level-up, so a level that opens no feature shows no name left from an
        // earlier call.
        NewSystemOpenRoot.SetActive(false);
    }

    public void ShowNewSystemOpenUI(int level, string functionName, bool show)
    {
        // With show false the label still takes functionName but stays hidden with its group.
        NewSystemOpenRoot.SetActive(show);
        FunctionNameLabel.text = functionName;
    }
}
