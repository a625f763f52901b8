/*
 * Draws a battle from actor ids and simulator coordinates. Awake hides the character, buff and
 * skill ball templates and the result panel, so only clones and later results show. AddCharacter
 * clones a character and records it by id. UpdateCharacter scales its place by FieldScale and
 * writes its HP, and RemoveCharacter destroys it. Each buff shown gets its own clone, which is
 * destroyed when its controller raises OnBuffUIDestroyEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;

/// <summary>
/// The battle field: a character (cloned from CharacterRoot/Character, named "Actor" + id) with
/// its HP for each fighter, the buff labels over them (BuffEffectUIController), the boss wave's
/// skill ball (BossWaveSkillBallItem), the wave, the auto-fight switch and the result.
/// </summary>
public class BattleUIController : UIControllerBase
{
    /// <summary>
    /// World units per simulator unit.
    /// </summary>
    public const float FieldScale = 0.01f;

    [AutoBind]
    public UILabel WaveLabel;
    [AutoBind("CharacterRoot/Character")]
    public GameObject CharacterSource;
    [AutoBind]
    public BuffEffectUIController BuffEffect;
    [AutoBind]
    public BossWaveSkillBallItem BossWaveSkillBall;
    [AutoBind]
    public Camera BattleCamera;
    [AutoBind]
    public UIButton AutoFightButton;
    [AutoBind("AutoFightButton/Label")]
    public UILabel AutoFightLabel;
    [AutoBind]
    public GameObject ResultRoot;
    [AutoBind("ResultRoot/ResultLabel")]
    public UILabel ResultLabel;
    [AutoBind("ResultRoot/StarLabel")]
    public UILabel StarLabel;
    [AutoBind("ResultRoot/ConfirmButton")]
    public UIButton ConfirmButton;

    public event Action EventOnAutoFightButtonClick;
    public event Action EventOnConfirmButtonClick;

    /// <summary>
    /// Maps actor ids to their cloned characters. Adding an id again replaces the entry, and the
    /// earlier clone is then no longer reached by UpdateCharacter or RemoveCharacter.
    /// </summary>
    private readonly Dictionary<int, PMCharacterController> _characters = new Dictionary<int, PMCharacterController>();

    void Awake()
    {
        UIEventListener.Get(AutoFightButton.gameObject).onClick += go =>
        {
            if (EventOnAutoFightButtonClick != null)
            {
                EventOnAutoFightButtonClick();
            }
        };
        UIEventListener.Get(ConfirmButton.gameObject).onClick += go =>
        {
            if (EventOnConfirmButtonClick != null)
            {
                EventOnConfirmButtonClick();
            }
        };
        // The templates are hidden so that only clones appear; the result panel waits for
        // ShowResult.
        CharacterSource.SetActive(false);
        BuffEffect.gameObject.SetActive(false);
        BossWaveSkillBall.gameObject.SetActive(false);
        ResultRoot.SetActive(false);
    }

    public override void ClearContext()
    {
        base.ClearContext();
        // After this, the auto-fight and confirm taps do nothing until new handlers are added.
        EventOnAutoFightButtonClick = null;
        EventOnConfirmButtonClick = null;
    }

    public void SetWave(int index, int count)
    {
        // The index is zero-based and shown one-based, so index 0 of 3 waves reads "1/3".
        WaveLabel.text = string.Format("{0}/{1}", index + 1, count);
    }

    public void SetAutoFight(bool isAuto)
    {
        AutoFightLabel.text = isAuto ? "Auto" : "Manual";
    }

    public void AddCharacter(int actorId, string name)
    {
        GameObject go = NGUITools.AddChild(CharacterSource.transform.parent.gameObject, CharacterSource);
        go.name = "Actor" + actorId;
        go.SetActive(true);
        go.transform.Find("NameLabel").GetComponent<UILabel>().text = name;
        _characters[actorId] = go.GetComponent<PMCharacterController>();
    }

    /// <summary>
    /// Puts the character at its fighter's place with its HP.
    /// </summary>
    public void UpdateCharacter(int actorId, int x, int y, int hp, int maxHP)
    {
        PMCharacterController character;
        // Unknown ids are ignored.
        if (_characters.TryGetValue(actorId, out character))
        {
            // Simulator units are scaled to local units, so x 250 and y -100 give (2.5, -1, 0).
            character.transform.localPosition = new Vector3(x * FieldScale, y * FieldScale, 0f);
            character.transform.Find("HPLabel").GetComponent<UILabel>().text = string.Format("{0}/{1}", hp, maxHP);
        }
    }

    public void RemoveCharacter(int actorId)
    {
        PMCharacterController character;
        if (_characters.TryGetValue(actorId, out character))
        {
            _characters.Remove(actorId);
            Destroy(character.gameObject);
        }
    }

    /// <summary>
    /// A label over the character for the buff, which goes by itself.
    /// </summary>
    public void ShowBuffEffect(int actorId, ConfBufInfo bufInfo)
    {
        PMCharacterController character;
        // A null buff or an unknown actor makes no clone.
        if (bufInfo == null || !_characters.TryGetValue(actorId, out character))
        {
            return;
        }
        GameObject go = NGUITools.AddChild(BuffEffect.transform.parent.gameObject, BuffEffect.gameObject);
        go.SetActive(true);
        BuffEffectUIController buffEffect = go.GetComponent<BuffEffectUIController>();
        // Each clone disables itself and then destroys its own object when its effect ends.
        buffEffect.OnBuffUIDestroyEvent += ctrl =>
        {
            ctrl.enabled = false;
            Destroy(ctrl.gameObject);
        };
        buffEffect.ShowBuffEffectUI(BattleCamera, 1f, character, bufInfo);
    }

    public void ShowResult(string result, int star)
    {
        ResultRoot.SetActive(true);
        ResultLabel.text = result;
        StarLabel.text = star.ToString();
    }
}
