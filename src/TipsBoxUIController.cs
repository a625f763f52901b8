/*
 * Shows a short tip in a box and plays its appearance. SetTipsInfo sets the text and sizes the two
 * side sprites around it. StartTipsBoxAction restores full alpha and scale, then starts the scale
 * and alpha tweens on the background. When the alpha tween finishes, eventOnTipsBoxProcessEnd is
 * raised, so callers subscribe before starting.
 */
using UnityEngine;

public class TipsBoxUIController : UIControllerBase
{
    #region auto bind components
    [AutoBind("TipsBoxBackground")]
    public UIWidget background;

    [AutoBind("TipsInfoLabel")]
    public UILabel infoLabel;

    [AutoBind("TipsBoxBackground")]
    public TweenAlpha boxAlphaChangeHandler;

    [AutoBind("TipsBoxBackground")]
    public TweenScale boxScaleChangeHandler;

    [AutoBind("Sprite1")]
    public UISprite spriteLeft;

    [AutoBind("Sprite2")]
    public UISprite spriteRight;
    #endregion

    #region parameters
    public int horizontalDistance;

    public int verticalDistance;

    public int minWidth;
    #endregion

    #region inner data
    [HideInInspector]
    public event System.Action eventOnTipsBoxProcessEnd;
    #endregion

    #region common methods
    void Awake()
    {
        // Hooked once here, so every run of the alpha tween ends by raising
        // eventOnTipsBoxProcessEnd.
        EventDelegate.Add(boxAlphaChangeHandler.onFinished, OnTipsBoxProcessEnd);
    }

    public override void ClearContext()
    {
        eventOnTipsBoxProcessEnd = null;
    }

    public void SetTipsInfo(string info)
    {
        // The side sprites stay hidden until StartTipsBoxAction shows them.
        spriteLeft.gameObject.SetActive(false);
        spriteRight.gameObject.SetActive(false);

        infoLabel.text = info;
        // Half the label width plus horizontalDistance, but never under minWidth: label 300,
        // horizontalDistance 20 and minWidth 200 give max(200, 170) = 200; label height 40 with
        // verticalDistance 10 gives a height of 60.
        int finalWidth = Mathf.Max(minWidth, infoLabel.width / 2 + horizontalDistance);
        int finalHeight = infoLabel.height + verticalDistance * 2;
        spriteRight.width = spriteLeft.width = finalWidth;
        spriteRight.height = spriteLeft.height = finalHeight;
        // Each sprite moves out by half the width less 3, so width 200 puts them at x -97 and 97;
        // y and z are kept.
        spriteLeft.transform.localPosition = new Vector3()
        {
            x = -finalWidth / 2f + 3,
            y = spriteLeft.transform.localPosition.y,
            z = spriteLeft.transform.localPosition.z
        };
        spriteRight.transform.localPosition = new Vector3()
        {
            x = finalWidth / 2f - 3,
            y = spriteRight.transform.localPosition.y,
            z = spriteRight.transform.localPosition.z
        };
    }

    public void StartTipsBoxAction()
    {
        background.alpha = 1;
        background.transform.localScale = Vector3.one;

        ExcuteNextUpdate(() =>
        {
            spriteLeft.gameObject.SetActive(true);
            spriteRight.gameObject.SetActive(true);

            StartScaleChangeProcess();
            StartAlphaChangeProcess();
        });
    }

    private void StartScaleChangeProcess()
    {
        boxScaleChangeHandler.ResetToBeginning();
        boxScaleChangeHandler.enabled = true;
    }

    private void StartAlphaChangeProcess()
    {
        boxAlphaChangeHandler.ResetToBeginning();
        boxAlphaChangeHandler.enabled = true;
    }

    private void OnTipsBoxProcessEnd()
    {
        if (eventOnTipsBoxProcessEnd != null)
        {
            eventOnTipsBoxProcessEnd();
        }
    }
    #endregion
}
