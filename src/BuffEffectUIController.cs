/*
 * Shows a short-lived buff or debuff tag that follows a character on screen. ShowBuffEffectUI
 * chooses the debuff or enhance label and background from the buff config, sets the text and
 * restarts their alpha and position tweens. Update then places the whole object over the character
 * every frame. After 1.5 seconds, or once the character reference is null, it raises
 * OnBuffUIDestroyEvent with itself. Nothing here stops Update, so the event fires again each frame
 * until the owner removes or disables the object.
 */
using UnityEngine;

public class BuffEffectUIController : MonoBehaviour
{
    public delegate void OnBuffUIDestroy(BuffEffectUIController _uiCtrl);

    /// <summary>
    /// Offsets per unit of model scale that place the tag to the right of and above the character's
    /// screen point.
    /// </summary>
    const float OffsetX = 20;
    const float OffsetY = 100;
    const float mLifeDuration = 1.5f;

    [AutoBind("LabelEnhanceBuff", BindRange.InSamePrefab)]
    public UILabel labelEnhanceBuff;
    [AutoBind("LabelDebuff", BindRange.InSamePrefab)]
    public UILabel labelDebuff;
    [AutoBind("SpriteEnhanceBuffBG", BindRange.InSamePrefab)]
    public UISprite spriteEnhanceBG;
    [AutoBind("SpriteDebuffBG", BindRange.InSamePrefab)]
    public UISprite spriteDebuffBG;

    UISprite mCurrentBG;
    UILabel mCurrentLabel;

    Camera mMainCamera;
    /// <summary>
    /// Converts screen pixels into the UI's local units; the value comes from the caller of
    /// ShowBuffEffectUI.
    /// </summary>
    float mScreenScaleFactor = 1.0f;
    float mTimer = 0;

    public event OnBuffUIDestroy OnBuffUIDestroyEvent;
    public PMCharacterController CharController { get; set; }

    public void ShowBuffEffectUI(Camera _mainCamera, float _uiScreenScaleFactor, PMCharacterController _charCtrl, Quaterex.ProjectM.Config.ConfBufInfo _buffInfo)
    {
        mMainCamera = _mainCamera;
        mTimer = 0;
        mScreenScaleFactor = _uiScreenScaleFactor;
        CharController = _charCtrl;

        // Exactly one label and one background stay active, and mCurrentBG and mCurrentLabel point
        // at that pair for the tween restart below.
        if (_buffInfo.IsDebuf)
        {
            NGUITools.SetActive(labelEnhanceBuff.gameObject, false);
            NGUITools.SetActive(labelDebuff.gameObject, true);
            NGUITools.SetActive(spriteEnhanceBG.gameObject, false);
            NGUITools.SetActive(spriteDebuffBG.gameObject, true);
            mCurrentBG = spriteDebuffBG;
            mCurrentLabel = labelDebuff;
        }
        else
        {
            NGUITools.SetActive(labelEnhanceBuff.gameObject, true);
            NGUITools.SetActive(labelDebuff.gameObject, false);
            NGUITools.SetActive(spriteEnhanceBG.gameObject, true);
            NGUITools.SetActive(spriteDebuffBG.gameObject, false);
            mCurrentBG = spriteEnhanceBG;
            mCurrentLabel = labelEnhanceBuff;
        }

        mCurrentLabel.text = _buffInfo.BuffAttachName;

        mCurrentBG.gameObject.transform.localPosition = new Vector3(5000.0f, 5000.0f, 0.0f);
        mCurrentLabel.gameObject.transform.localPosition = new Vector3(5000.0f, 5000.0f, 0.0f);

        // ResetToBeginning rewinds each tween so a reused object plays from the start; the chosen
        // background and label must each carry a TweenAlpha and a TweenPosition.
        TweenAlpha tweenAlphaBG = mCurrentBG.gameObject.GetComponent<TweenAlpha>();
        TweenPosition tweenPosBG = mCurrentBG.gameObject.GetComponent<TweenPosition>();
        tweenAlphaBG.ResetToBeginning();
        tweenAlphaBG.enabled = true;
        tweenPosBG.ResetToBeginning();
        tweenPosBG.enabled = true;

        TweenAlpha tweenAlpha = mCurrentLabel.gameObject.GetComponent<TweenAlpha>();
        TweenPosition tweenPos = mCurrentLabel.gameObject.GetComponent<TweenPosition>();
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;
        tweenPos.ResetToBeginning();
        tweenPos.enabled = true;
    }

    void DestroyBuffUI()
    {
        if (OnBuffUIDestroyEvent != null)
            OnBuffUIDestroyEvent(this);
    }

    void Start()
    {
    }

    void Update()
    {
        // A null character ends the tag before the camera or character transform is read.
        if (CharController == null)
        {
            DestroyBuffUI();
            return;
        }

        mTimer += Time.deltaTime;
        // mTimer is reset by ShowBuffEffectUI, so showing the tag again gives it a fresh 1.5
        // seconds.
        if (mTimer >= mLifeDuration)
        {
            DestroyBuffUI();
            return;
        }

        Vector3 screenPos = mMainCamera.WorldToScreenPoint(CharController.transform.position);
        // Screen coordinates are shifted so the screen centre is the origin, then scaled into UI
        // units. For example, on a 1280x720 screen with scale factor 1, a character at screen
        // point (800, 500) with model scale 1 puts the tag at (160 + 20, 140 + 100) = (180, 240).
        this.transform.localPosition = new Vector3((screenPos.x - Screen.width / 2.0f) * mScreenScaleFactor + CharController.CharacterModelScale * OffsetX,
                                                   (screenPos.y - Screen.height / 2.0f) * mScreenScaleFactor + CharController.CharacterModelScale * OffsetY, 0.0f);
    }
}
