/*
 * Shows one character model at a time on a display platform. Init takes a name-to-model set,
 * parents every model under the platform and hides it; ShowCharacter then swaps which model is
 * active. A drag rotates the shown model each frame, and releasing after a drag adds a short eased
 * rotation. Level-up and evolution particle effects are instantiated on first use, cached and
 * restarted on later calls.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;


public class CharacterShowController : UIControllerBase
{
    [AutoBind("ShowPlatform")]
    public Transform showPlatformTrans;

    [AutoBind("ShadowPrefab")]
    public GameObject shadow;

    /// <summary>
    /// A copy of the caller's dictionary; the models are shared, but adding or removing entries in
    /// the caller's dictionary does not affect it.
    /// </summary>
    private Dictionary<string, GameObject> characters;
    private GameObject showCharacter;
    /// <summary>
    /// Last drag delta, kept so SmoothRotate can continue in the same direction after release.
    /// </summary>
    private Vector2 mDelta;
    /// <summary>
    /// Rotation per frame is -delta.x * DragSpeed * Time.deltaTime, e.g. delta.x 5 at 0.02 s per
    /// frame turns the model by -8 degrees.
    /// </summary>
    private float DragSpeed=80f;
    /// <summary>
    /// Set by a drag and cleared on release, so a press and release without dragging adds no eased
    /// rotation.
    /// </summary>
    private bool draged = false;

    [AutoBind("Assets/ArtistAssets/Effects/UI/5120_characterUpgrade1.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject levelUpEffectPrefab;

    [AutoBind]
    public GameObject LevelUpEffectUIRoot;

    [AutoBind("Assets/ArtistAssets/Effects/UI/5140_characterEvolution2.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject cardEvolutionEffectPrefab;

    GameObject cardEvolutionEffectGameObject;
    GameObject levelUpEffectGameObject;

    public override void ClearContext()
    {
        
    }

    public void Init(Dictionary<string, GameObject> characters_)
    {
        // Each model starts hidden at the platform origin with unit scale and a -12 degree yaw.
        characters = new Dictionary<string, GameObject>(characters_);
        foreach (KeyValuePair<string,GameObject> item in characters)
        {
            item.Value.SetActive(false);
            Transform t = item.Value.transform;
            t.parent = showPlatformTrans;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            t.localEulerAngles = new Vector3(0, -12, 0);
        }
    }

    public void ShowCharacter(string name)
    {
        if (shadow != null)
        {
            // The shadow is shown even when the name is not found.
            shadow.SetActive(true);
        }

        GameObject go;
        // Unknown names only log a warning; the model shown before stays visible.
        if (!characters.TryGetValue(name,out go))
        {
            Debug.LogWarning("Can't find character "+name+" to show.");
            return;
        }
        go.GetComponent<PMCharacterController>().AddShaderTypeToModel(PMShaderManager.EShaderType.Show);
        if (showCharacter!=null)
        {
            // Hides the previous model so only one is visible at a time.
            showCharacter.SetActive(false);
        }
        showCharacter = go;
        if (showCharacter!=null)
        {
            showCharacter.SetActive(true);
            // Resets the yaw so rotation from earlier drags does not carry over.
            showCharacter.transform.localEulerAngles = new Vector3(0, -12, 0);
        }
    }

    public ClientCardInfo CurrentClientCardInfo { get; set; }

    public void OnCharacterDrag(Vector2 delta)
    {
        mDelta = delta;
        // Must only be called after a character is shown, since it rotates showCharacter directly.
        showCharacter.transform.Rotate(new Vector3(0 , -mDelta.x* DragSpeed*Time.deltaTime, 0));
        draged = true;
    }

    public void OnCharacterShowPress(bool isPress)
    {
        if (!isPress&&draged)
        {
            draged = false;
            SmoothRotate();
        }
    }

    public void ShowCelebrateAnimation()
    {
        // Nothing plays while no character is shown; showCharacter is null until ShowCharacter
        // succeeds.
        if (showCharacter != null)
        {
            PMCharacterController character = showCharacter.GetComponent<PMCharacterController>();
            character.ShowCelebrateAnimation();
        }
    }

    public void CharacterShowAnimation(FightProcessType type)
    {
        if (showCharacter != null)
        {
            showCharacter.SetActive(false);
            showCharacter.SetActive(true);
            PMCharacterController character = showCharacter.GetComponent<PMCharacterController>();
            character.ShowAnimation(type);
        }
    }

    private void SmoothRotate()
    {
        // Adds the same turn as one drag frame at release time, spread over two seconds with cubic
        // ease-out.
        iTween.RotateAdd(showCharacter, iTween.Hash("y", -mDelta.x * DragSpeed * Time.deltaTime, "easetype", iTween.EaseType.easeOutCubic, "time", 2));
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void ShowAndHide(bool isActive)
    {
        if (isActive)
            Show();
        else
            Hide();
    }

    public bool GetCharacterModeActive()
    {
        return this.gameObject.activeSelf;
    }

    public void LevelUpEffect()
    {
        PlayeEffect(levelUpEffectPrefab, ref levelUpEffectGameObject);
        
    }
    public void CardEvolutionEffect()
    {
        // Cancels a pending evolution effect so that repeated calls play it once, 1.2 seconds
        // after the last call; it also stops any other coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(CardEvolutionEffectCoroutine());
    }

    IEnumerator CardEvolutionEffectCoroutine()
    {
        yield return new WaitForSeconds(1.2f);
        PlayeEffect(cardEvolutionEffectPrefab, ref cardEvolutionEffectGameObject);
    }

    void PlayeEffect(GameObject prefab, ref GameObject cacheObj)
    {
        // The effect object is created once per cache field; later calls reuse it through the ref
        // parameter.
        if (cacheObj == null)
        {
            var tmpObj = Instantiate(prefab) as GameObject;
            // Falls back to this object as parent when no effect root is bound.
            tmpObj.transform.parent = LevelUpEffectUIRoot != null ? LevelUpEffectUIRoot.transform : this.gameObject.transform;

            tmpObj.transform.localPosition = Vector3.zero;
            tmpObj.transform.localEulerAngles = Vector3.zero;
            tmpObj.transform.localScale = Vector3.one;

            cacheObj = tmpObj;
        }

        cacheObj.SetActive(true);
        // Only the first ParticleSystem found in the effect's children is restarted.
        var ps = cacheObj.GetComponentInChildren<ParticleSystem>();

        // 由于动画播放的更新时间不是即时的，此处使用停止播放，不然会出现动画播二遍的情况。
        ps.playOnAwake = false;
        ps.Stop();
        ps.Play();
    }
}
