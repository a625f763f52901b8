/*
 * Shows one level as a list item and reports taps as its level id. The levels screen clones it,
 * fills it with SetLevel and drives its selection, new sign and press effect. SetLevel with no
 * picture leaves the current picture, which is how a single level is refreshed.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;

/// <summary>
/// A level in the levels list: picture, name, stars, lock, the "new" sign and the selection; a
/// tap raises EventOnLevelClick with the level id.
/// </summary>
public class PveInstanceLevelsLevelItemController : UIControllerBase
{
    [AutoBind]
    public UISprite Picture;
    [AutoBind]
    public UILabel NameLabel;
    [AutoBind]
    public UILabel StarLabel;
    [AutoBind]
    public UISprite Lock;
    [AutoBind]
    public UISprite NewSign;
    [AutoBind]
    public UISprite Selected;
    [AutoBind("Picture")]
    public TweenScale ClickEffect;

    public int LevelId { get; private set; }

    public event Action<int> EventOnLevelClick;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick += OnClick;
        // The selection and new marks start hidden; only SetSelected and SetNewSign show them.
        Selected.gameObject.SetActive(false);
        NewSign.gameObject.SetActive(false);
    }

    public override void ClearContext()
    {
        base.ClearContext();
        EventOnLevelClick = null;
    }

    public void SetLevel(ClientPveLevelInfo level, SpriteInfo picture)
    {
        LevelId = level.LevelId;
        NameLabel.text = level.LevelName;
        StarLabel.text = level.StarNum.ToString();
        Lock.gameObject.SetActive(level.IsLock);
        if (picture != null)
        {
            Picture.atlas = picture.atlas;
            Picture.spriteName = picture.spriteName;
        }
    }

    public void SetSelected(bool selected)
    {
        Selected.gameObject.SetActive(selected);
    }

    public void SetNewSign(bool isNew)
    {
        NewSign.gameObject.SetActive(isNew);
    }

    /// <summary>
    /// Restarts the press effect; onFinished, when given, runs once at its end.
    /// </summary>
    public void PlayClickEffect(Action onFinished)
    {
        if (onFinished != null)
        {
            ClickEffect.AddOnFinished(() =>
            {
                // Clearing empties the tween's whole onFinished list, which removes this wrapper
                // and any other delegate added to it, so the callback runs once. A call with no
                // callback adds nothing, so a wrapper from an earlier call still fires at the next
                // end.
                ClickEffect.onFinished.Clear();
                onFinished();
            });
        }
        // Rewinding before enabling makes the tween replay from its start each time, even if it
        // was still running.
        ClickEffect.ResetToBeginning();
        ClickEffect.enabled = true;
    }

    private void OnClick(GameObject go)
    {
        if (EventOnLevelClick != null)
        {
            EventOnLevelClick(LevelId);
        }
    }
}
