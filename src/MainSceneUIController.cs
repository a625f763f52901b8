/*
 * Drives the main-scene HUD built on NGUI: it shows player stats, five card slots, a scrolling
 * title line, a character speech bubble and several effect instances, and turns widget input into
 * plain C# events. Awake attaches an NGUI listener to each widget; each listener calls a private
 * handler, and that handler raises the matching public event only when it has subscribers. The
 * public setters write values into labels, progress bars and sprites, and the per-slot setters
 * reach the five cards through lazily built arrays. Effect prefabs are instantiated once and
 * cached in private fields. ClearContext drops every event subscriber but leaves the NGUI
 * listeners in place.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class MainSceneUIController : UIControllerBase
{
    /// <summary>
    /// Filled on the first SetTitleAdvertiseText call from the TweenPosition on TitleAdvertiseText,
    /// then reused on every later call.
    /// </summary>
    private TweenPosition twennPosition;

    /// <summary>
    /// Awake dereferences these widget fields directly, so each one must be assigned before Awake
    /// runs or it throws a NullReferenceException.
    /// </summary>
    [AutoBind]
    public UILabel LevelLable;
    [AutoBind]
    public UILabel BJNameLable;
    [AutoBind]
    public UIProgressBar ExpProgressBar;
    [AutoBind]
    public UILabel ExpValueLabel;
    [AutoBind]
    public UILabel GameMoneyLabel;
    [AutoBind]
    public UILabel GoldMoneyLabel;
    [AutoBind]
    public UILabel StrangthValueLabel;
    [AutoBind]
    public UIProgressBar StrangthProgressBar;
    [AutoBind]
    public UILabel EnergyValueLabel;
    [AutoBind]
    public UIProgressBar EnergyProgressBar;
    [AutoBind]
    public UILabel FightPowerValueLabel;
    [AutoBind]
    public UILabel VIPNumLabel;
    [AutoBind]
    public UISprite VIP;
    [AutoBind]
    public UIButton ActivityButton;
    [AutoBind]
    public UIButton CharacterButton;
    [AutoBind]
    public UIButton PlayerInfoUIButton;
    [AutoBind]
    public UIButton GoldMoneyButton;
    [AutoBind]
    public UIButton DailyButton;
    [AutoBind]
    public UIButton EquipmentButton;
    [AutoBind]
    public UIButton ExplodeButton;
    [AutoBind]
    public UIButton FriendButton;
    [AutoBind]
    public UIButton KongfuButton;
    [AutoBind]
    public UIButton MailButton;
    [AutoBind]
    public UIButton MallButton;
    [AutoBind]
    public UIButton OnOffButton;
    [AutoBind]
    public UIButton PackageButton;
    [AutoBind]
    public UIButton PVEButton;
    [AutoBind]
    public UIButton PVEExButton;
    [AutoBind]
    public UIButton PVPButton;
    [AutoBind]
    public UIButton SetupButton;
    [AutoBind]
    public GameObject FormationButton;
    [AutoBind]
    public UIButton SignInyButton;
    [AutoBind]
    public UISprite CharacterShowCollider;
    [AutoBind]
    public UILabel TitleAdvertiseText;
    [AutoBind]
    public GameObject CharacterTalkReward;
    [AutoBind]
    public GameObject CharacterTalkText;
    [AutoBind]
    public UIButton CharacterTalkRewardButton;
    [AutoBind]
    public UIButton FirstRechargeButton;
    [AutoBind]
    public UIButton HandBookButton;
    [AutoBind]
    public UIButton ChatButton;
    [AutoBind]
    public GameObject DaoChangButton;
    [AutoBind]
    public PlayTweenEffect ChatButtonOpenBubble;
    [AutoBind]
    public UILabel FirstRechargeLabel;
    [AutoBind]
    public UILabel CharacterTalkLabel;

    /// <summary>
    /// Prefab that ActiveRewardButton instantiates on its first call; the instance is kept in
    /// RewardEffectCache.
    /// </summary>
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Effects/UI/5030_box.prefab", BindRange.InProject)]
    public GameObject RewardEffect;
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Effects/UI/5370_Flower.prefab", BindRange.InProject)]
    public GameObject FlowerEffect;
    /// <summary>
    /// The FlowerEffect instance created by SetupEffect; the null check there reuses it if
    /// SetupEffect runs again.
    /// </summary>
    private GameObject FlowerEffectCache;
    /// <summary>
    /// SetupEffect instantiates this one prefab three times: beside the gold money label, beside
    /// the VIP label, and under the first-recharge button.
    /// </summary>
    [AutoBind("Assets/ArtistAssets/Effects/UI/5380_star.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject StarEffect;
    private GameObject StarEffectCache;
    private GameObject VIPStarEffectCache;
    private GameObject FirstRechargeButtonEffectCache;

    [AutoBind]
    public UISprite card0;
    [AutoBind]
    public UISprite card1;
    [AutoBind]
    public UISprite card2;
    [AutoBind]
    public UISprite card3;
    [AutoBind]
    public UISprite card4;
    [AutoBind]
    public UILabel Card0Evolution;
    [AutoBind]
    public UILabel Card1Evolution;
    [AutoBind]
    public UILabel Card2Evolution;
    [AutoBind]
    public UILabel Card3Evolution;
    [AutoBind]
    public UILabel Card4Evolution;
    [AutoBind]
    public UISprite Card0HaveReward;
    [AutoBind]
    public UISprite Card1HaveReward;
    [AutoBind]
    public UISprite Card2HaveReward;
    [AutoBind]
    public UISprite Card3HaveReward;
    [AutoBind]
    public UISprite Card4HaveReward;
    [AutoBind]
    public CardOverflyInfoUIController OverFly0;
    [AutoBind]
    public CardOverflyInfoUIController OverFly1;
    [AutoBind]
    public CardOverflyInfoUIController OverFly2;
    [AutoBind]
    public CardOverflyInfoUIController OverFly3;
    [AutoBind]
    public CardOverflyInfoUIController OverFly4;

    /// <summary>
    /// Backing arrays for the lazy properties at the end of the class; index 0 to 4 maps to
    /// card0/Card0…/OverFly0 through the matching 4 fields.
    /// </summary>
    private UISprite[] _cardIcons;
    private UILabel[] _cardEvolutionLevels;
    private UISprite[] _cardRewardList;
    private CardOverflyInfoUIController[] _cardOverflyList;
    /// <summary>
    /// The card last passed to SetCardSelected. Its "Selected" child is switched off when a
    /// different card is selected.
    /// </summary>
    private GameObject _currSelectedCard;
    private GameObject RewardEffectCache;

    #region Events

    /// <summary>
    /// Each event is raised by its private handler below. An event stays null until something
    /// subscribes, and ClearContext sets every one of them back to null.
    /// </summary>
    public event Action EventOnSettingsButtonClick;
    public event Action EventOnFriendButtonClick;
    public event Action EventOnPVPButtonClick;
    public event Action EventOnPlayerInfoButtonClick;
    public event Action EventOnGoldMoneyButtonClick;
    public event Action EventOnPVEExButtonClick;
    public event Action EventOnPVEButtonClick;
    public event Action EventOnPackageButtonClick;
    public event Action EventOnMallButtonClick;
    public event Action EventOnMailButtonClick;
    public event Action EventOnKongfuButtonClick;
    public event Action EventOnExplodeButtonClick;
    public event Action EventOnEquipmentButtonClick;
    public event Action EventOnDailyButtonClick;
    public event Action EventOnCharacterButtonClick;
    public event Action EventOnActivityButtonClick;
    public event Action EventOnFormationButtonClick;
    public event Action EventOnSignInyButtonClick;
    /// <summary>
    /// Receives the NGUI drag delta from CharacterShowCollider, passed through unchanged.
    /// </summary>
    public event Action<Vector2> EventOnCharacterShowDrag;
    /// <summary>
    /// True when the collider is pressed, false when it is released.
    /// </summary>
    public event Action<bool> EventOnCharacterShowPress;
    public event Action EventOnCharacterShowClick;
    public event Action EventOnCharacterRewardButtonClick;
    public event Action EventOnFirstRechargeButtonClick;
    public event Action EventOnHandBookButtonClick;
    public event Action EventOnChatButtonClick;
    /// <summary>
    /// Carries the slot index 0 to 4 of the card that was clicked, as worked out in OnCardClick.
    /// </summary>
    public event Action<int> EventOnCardClick;
    public event Action EventOnDaoChangButtonClick;
    #endregion
    #region Ngui Events
    /// <summary>
    /// Registers every widget listener once. Each card also gets two click delegates, so one card
    /// click raises EventOnCardClick first and then EventOnCharacterShowClick, in the order they
    /// were added.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(ActivityButton.gameObject).onClick += OnActivityButtonClick;
        UIEventListener.Get(CharacterButton.gameObject).onClick += OnCharacterButtonClick;
        UIEventListener.Get(PlayerInfoUIButton.gameObject).onClick += OnPlayerInfoButtonClick;
        UIEventListener.Get(GoldMoneyButton.gameObject).onClick += OnGoldMoneyButtonClick;
        UIEventListener.Get(DailyButton.gameObject).onClick += OnDailyButtonClick;
        UIEventListener.Get(EquipmentButton.gameObject).onClick += OnEquipmentButtonClick;
        UIEventListener.Get(ExplodeButton.gameObject).onClick += OnExplodeButtonClick;
        UIEventListener.Get(FriendButton.gameObject).onClick += OnFriendButtonClick;
        UIEventListener.Get(KongfuButton.gameObject).onClick += OnKongfuButtonClick;
        UIEventListener.Get(MailButton.gameObject).onClick += OnMailButtonClick;
        UIEventListener.Get(MallButton.gameObject).onClick += OnMallButtonClick;
        UIEventListener.Get(OnOffButton.gameObject).onClick += OnOnOffButtonClick;
        UIEventListener.Get(PackageButton.gameObject).onClick += OnPackageButtonClick;
        UIEventListener.Get(PVEButton.gameObject).onClick += OnPVEButtonClick;
        UIEventListener.Get(PVEExButton.gameObject).onClick += OnPVEExButtonClick;
        UIEventListener.Get(PVPButton.gameObject).onClick += OnPVPButtonClick;
        UIEventListener.Get(SetupButton.gameObject).onClick += OnSettingsButtonClick;
        // FormationButton and DaoChangButton are declared as GameObject rather than UIButton, so
        // they are passed to UIEventListener.Get directly.
        UIEventListener.Get(FormationButton).onClick += OnFormationButtonClick;
        UIEventListener.Get(SignInyButton.gameObject).onClick += OnSignInyButtonClick;
        UIEventListener.Get(CharacterShowCollider.gameObject).onDrag += OnCharacterShowDrag;
        UIEventListener.Get(CharacterShowCollider.gameObject).onPress += OnCharacterShowPress;
        UIEventListener.Get(CharacterShowCollider.gameObject).onClick += OnCharacterShowClick;
        UIEventListener.Get(CharacterTalkRewardButton.gameObject).onClick += OncharacterRewardButtonClick;
        UIEventListener.Get(FirstRechargeButton.gameObject).onClick += OnFirstRechargeButtonClick;
        UIEventListener.Get(HandBookButton.gameObject).onClick += OnHandBookButtonClick;
        UIEventListener.Get(ChatButton.gameObject).onClick += OnChatButtonClick;
        UIEventListener.Get(DaoChangButton).onClick += OnDaoChangButtonClick;
        UIEventListener.Get(card0.gameObject).onClick += OnCardClick;
        UIEventListener.Get(card1.gameObject).onClick += OnCardClick;
        UIEventListener.Get(card2.gameObject).onClick += OnCardClick;
        UIEventListener.Get(card3.gameObject).onClick += OnCardClick;
        UIEventListener.Get(card4.gameObject).onClick += OnCardClick;
        // These second registrations make a card click also count as a click on the character
        // display.
        UIEventListener.Get(card0.gameObject).onClick += OnCharacterShowClick;
        UIEventListener.Get(card1.gameObject).onClick += OnCharacterShowClick;
        UIEventListener.Get(card2.gameObject).onClick += OnCharacterShowClick;
        UIEventListener.Get(card3.gameObject).onClick += OnCharacterShowClick;
        UIEventListener.Get(card4.gameObject).onClick += OnCharacterShowClick;
        // Each card needs a TweenScale component, and it starts disabled so the pulse plays only
        // when SetCardSelected asks for it.
        card0.gameObject.GetComponent<TweenScale>().enabled = false;
        card1.gameObject.GetComponent<TweenScale>().enabled = false;
        card2.gameObject.GetComponent<TweenScale>().enabled = false;
        card3.gameObject.GetComponent<TweenScale>().enabled = false;
        card4.gameObject.GetComponent<TweenScale>().enabled = false;

        // Runs last, after all listeners are attached, and creates the four cached effect
        // instances.
        SetupEffect();
    }

    #endregion

    /// <summary>
    /// Each effect is instantiated only while its cache is null, but its local transform is set
    /// again on every call. Calling this again puts existing instances back in place without making
    /// duplicates.
    /// </summary>
    private void SetupEffect()
    {
        if(FlowerEffectCache == null)
        {
           // Parented to the collider's parent rather than to the collider itself, so the effect
           // sits beside the character area.
           FlowerEffectCache = NGUITools.AddChild(CharacterShowCollider.transform.parent.gameObject, FlowerEffect);
        }

        FlowerEffectCache.transform.localScale = new Vector3(320, 320, 320);
        FlowerEffectCache.transform.localEulerAngles = new Vector3(-90, 0, 0);
        FlowerEffectCache.transform.localPosition = new Vector3(232f, 154f, 0);


        if(StarEffectCache == null)
        {
            // Attached to the parent of the gold money label, so it follows that label's group.
            StarEffectCache = NGUITools.AddChild(GoldMoneyLabel.transform.parent.gameObject, StarEffect);
        }
        StarEffectCache.transform.localPosition = new Vector3(-3.7f, 3.7f, -43);
        StarEffectCache.transform.localEulerAngles = Vector3.zero;
        StarEffectCache.transform.localScale = new Vector3(320, 320, 320);


        if (VIPStarEffectCache == null)
        {
            // A second instance of the same star prefab, placed under the VIP label's parent.
            VIPStarEffectCache = NGUITools.AddChild(VIPNumLabel.transform.parent.gameObject, StarEffect);
        }
        VIPStarEffectCache.transform.localPosition = new Vector3(12f, 2.7f, -43);
        VIPStarEffectCache.transform.localEulerAngles = Vector3.zero;
        VIPStarEffectCache.transform.localScale = new Vector3(320, 320, 320);


        if (FirstRechargeButtonEffectCache == null)
        {
            // A child of the button itself, so SetFirstRechargeButtonValid(false) hides this
            // effect along with the button.
            FirstRechargeButtonEffectCache = NGUITools.AddChild(FirstRechargeButton.gameObject, StarEffect);
        }
        FirstRechargeButtonEffectCache.transform.localPosition = new Vector3(0, 0, 0);
        FirstRechargeButtonEffectCache.transform.localEulerAngles = Vector3.zero;
        FirstRechargeButtonEffectCache.transform.localScale = new Vector3(320, 320, 320);
    }

    #region Public Functions
    public void SetLevel(int level)
    {
        LevelLable.text = level.ToString();
    }

    public void SetBJName(string name)
    {
        BJNameLable.text = name;
    }

    /// <summary>
    /// Both operands are cast to float so the division is not integer division. For example, curr
    /// 30 and max 120 give a bar value of 0.25 and the text "30/120". With max 0 the float division
    /// yields Infinity or NaN instead of throwing.
    /// </summary>
    public void SetExp(int curr, int max)
    {
        ExpProgressBar.value = ((float)curr) / ((float)max);
        ExpValueLabel.text = string.Format("{0}/{1}", curr.ToString(), max.ToString());
    }

    public void SetMoney(int gameMoney, int goldMoney)
    {
        GameMoneyLabel.text = gameMoney.ToString();
        GoldMoneyLabel.text = goldMoney.ToString();
    }

    /// <summary>
    /// curr * 1.0f promotes the division to float. For example, 45 and 60 give 0.75 and the text
    /// "45/60".
    /// </summary>
    public void SetStrangth(int curr, int max)
    {
        StrangthValueLabel.text = string.Format("{0}/{1}", curr.ToString(), max.ToString());
        StrangthProgressBar.value = curr * 1.0f / max;
    }

    /// <summary>
    /// Works the same way as SetStrangth, but on the energy label and bar.
    /// </summary>
    public void SetEnergy(int curr, int max)
    {
        EnergyValueLabel.text = string.Format("{0}/{1}", curr.ToString(), max.ToString());
        EnergyProgressBar.value = curr * 1.0f / max;
    }

    public void SetFightPower(int value)
    {
        FightPowerValueLabel.text = value.ToString();
    }
    /// <summary>
    /// The index is checked against the five-slot cardIcons array. A null atlas or an empty sprite
    /// name is only logged, with no return, so the values are still assigned and the slot is still
    /// activated.
    /// </summary>
    public void SetCardSprite(int index,UIAtlas atlas, string spriteName)
    {
        if (index < 0 || index >= cardIcons.Length)
        {
            Debug.LogError("Invalid card index " + index.ToString());
            return;
        }

        if (atlas == null || string.IsNullOrEmpty(spriteName))
        {
            Debug.LogError("Invalid sprite, Atlas: " + atlas + ", sprite: " + spriteName);
        }

        cardIcons[index].atlas = atlas;
        cardIcons[index].spriteName = spriteName;

        // Slots start hidden until a sprite is assigned, and the sprite is applied before the slot
        // is shown.
        cardIcons[index].gameObject.SetActive(true);
    }

    /// <summary>
    /// An evolution level of 0 hides the slot's label. Any other value, negative included, shows
    /// the label with that number as its text.
    /// </summary>
    public void SetEvolution(int index,int evolutionLevel)
    {
        if (index < 0 || index >= cardEvolutionLevels.Length)
        {
            Debug.LogError("Invalid card index " + index.ToString());
            return;
        }
        if (evolutionLevel == 0)
        {
            cardEvolutionLevels[index].gameObject.SetActive(false);
        }
        else
        {
            cardEvolutionLevels[index].gameObject.SetActive(true);
            cardEvolutionLevels[index].text = evolutionLevel.ToString();
        }
    }

    /// <summary>
    /// Activates the slot's overfly widget and passes the level on to that widget's own
    /// SetOverflyLevel.
    /// </summary>
    public void SetOverflyLevel(int index, int level)
    {
        if (index < 0 || index >= cardOverflyList.Length)
        {
            Debug.LogError("Invalid card index " + index.ToString());
            return;
        }
        cardOverflyList[index].gameObject.SetActive(true);
        cardOverflyList[index].SetOverflyLevel(level);
    }


    /// <summary>
    /// Shows the reward marker for one slot. Markers are turned off only all together, through
    /// HideRewardTip.
    /// </summary>
    public void ActiveRewardTip(int index)
    {
        if (index < 0 || index >= cardRewardList.Length)
        {
            Debug.LogError("Invalid card index " + index.ToString());
            return;
        }

        cardRewardList[index].gameObject.SetActive(true);
    }

    /// <summary>
    /// On the first call the reward effect is created under the reward button and scaled to 20.
    /// Later calls only switch the bubble and the effect on or off together.
    /// </summary>
    public void ActiveRewardButton(bool isActive)
    {
        if(RewardEffectCache == null)
        {
            RewardEffectCache = NGUITools.AddChild(CharacterTalkRewardButton.gameObject,RewardEffect);
            RewardEffectCache.transform.localScale = new Vector3(20, 20, 20);
        }
        // Resume is called on every call, whatever isActive is, and before the object is
        // activated.
        CharacterTalkReward.GetComponent<PlayTweenEffect>().Resume();
        CharacterTalkReward.gameObject.SetActive(isActive);
        RewardEffectCache.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Hides all five reward markers; it touches no other slot state.
    /// </summary>
    public void HideRewardTip()
    {
        foreach (var sprite in cardRewardList)
        {
            sprite.gameObject.SetActive(false);
        }
    }

    public void SetVIPLevel(int vipLevel)
    {
        VIPNumLabel.text = vipLevel.ToString();
    }

    /// <summary>
    /// Unlike the other per-slot setters, this has no bounds check, so an index outside 0 to 4
    /// throws IndexOutOfRangeException. Each card must have a child named "Selected", or Find
    /// returns null and the next line throws.
    /// </summary>
    public void SetCardSelected(int index,bool needEffect =true)
    {
        var cards = new UISprite[] { card0, card1, card2, card3, card4 };

        // Selecting the same card again skips the deselect step, keeps its marker on and, if
        // needEffect is true, replays the pulse.
        if (_currSelectedCard != null && _currSelectedCard != cards[index].gameObject)
        {
            Transform before = _currSelectedCard.transform.Find("Selected");
            before.gameObject.SetActive(false);


        }

        var taget = cards[index].gameObject.transform.Find("Selected");
        taget.gameObject.SetActive(true);


        if (needEffect)
        {
            var effect = cards[index].GetComponent<TweenScale>();
            // Disabling the tween when it finishes makes the pulse play only once. Awake leaves
            // the tween disabled, and this sets it back to that state.
            effect.SetOnFinished(() =>
            {
                effect.enabled = false;
            });
            effect.enabled = true;
            // Restarts the pulse from its start value, even if it was still playing from an
            // earlier selection.
            effect.ResetToBeginning();
        }
        // Recorded after the marker and effect are applied, so the next call can deselect this
        // card.
        _currSelectedCard = cards[index].gameObject;
    }

    /// <summary>
    /// Returns a value that grows with the label width. For example, a width of 500 gives 500/50 +
    /// 11.04 = 21.04.
    /// </summary>
    public float SetTitleAdvertiseText(string str)
    {
        // The label is moved back to the origin before new text is set, so each call starts its
        // movement from the same place.
        TitleAdvertiseText.transform.localPosition = Vector3.zero;
        TitleAdvertiseText.text = str;
        // Read after the new text is assigned, so the returned value depends on the current
        // string.
        var len = TitleAdvertiseText.localSize.x;
        //移动动画
        if (twennPosition == null)
        {
            twennPosition = TitleAdvertiseText.GetComponent<TweenPosition>();
        }
        // Rewinds and then plays forward, so a call made during an earlier scroll restarts it from
        // the beginning.
        twennPosition.ResetToBeginning();
        twennPosition.PlayForward();
        return len/50f + 11.04f;
    }

    /// <summary>
    /// StopAllCoroutines cancels a pending DelayHideTalk from an earlier line, so the new text gets
    /// the full characterTalkTime. It stops every coroutine on this component, and DelayHideTalk is
    /// the only one this class starts.
    /// </summary>
    public void SetCharacterTalk(string str,float characterTalkTime)
    {
        CharacterTalkText.gameObject.SetActive(true);
        CharacterTalkLabel.text = str;
        ActiveCharacterTalkText(true);
        StopAllCoroutines();
        // Unity cannot start a coroutine on an inactive object. When inactive, the text is shown
        // but no hide timer is scheduled.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(DelayHideTalk(characterTalkTime));
        }
    }

    /// <summary>
    /// Resume runs only when showing. Hiding just deactivates the object.
    /// </summary>
    public void ActiveCharacterTalkText(bool isActive)
    {
        if(isActive)
        {
            CharacterTalkText.gameObject.SetActive(isActive);
            CharacterTalkText.GetComponent<PlayTweenEffect>().Resume();
        }
        else
        {
            CharacterTalkText.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// The button and its separate label are toggled together.
    /// </summary>
    public void SetFirstRechargeButtonValid(bool isValid)
    {
        FirstRechargeButton.gameObject.SetActive(isValid);
        FirstRechargeLabel.gameObject.SetActive(isValid);
    }

    public void SetDaoChangButtonValid(bool isValid)
    {
        DaoChangButton.SetActive(isValid);
    }

    /// <summary>
    /// Looks up the three children by name on every call, so a missing child throws
    /// NullReferenceException. IsApplication true shows ApplyLabel and hides MatchLabel; false does
    /// the reverse.
    /// </summary>
    public void SetDaoChangButtonState(bool IsApplication,bool needShowEventTag)
    {
        var applyGUI = DaoChangButton.transform.FindChild("ApplyLabel").gameObject;
        var matchGUI = DaoChangButton.transform.FindChild("MatchLabel").gameObject;
        var eventTag = DaoChangButton.transform.FindChild("DaoChangButtonNewEventTag").gameObject;
        applyGUI.SetActive(IsApplication);
        matchGUI.SetActive(!IsApplication);
        eventTag.SetActive(needShowEventTag);
    }

    #endregion
    /// <summary>
    /// WaitForSeconds uses scaled game time. The text is hidden after the wait unless
    /// SetCharacterTalk stopped this coroutine first.
    /// </summary>
    IEnumerator DelayHideTalk(float characterTalkTime)
    {
        yield return new WaitForSeconds(characterTalkTime);
        CharacterTalkText.gameObject.SetActive(false);
    }

    #region Ngui Events Handlers

    /// <summary>
    /// Only subscribers are dropped. The NGUI listeners added in Awake stay attached, so later
    /// clicks still reach the handlers, find the events null and do nothing.
    /// </summary>
    public override  void ClearContext()
    {
        EventOnSettingsButtonClick = null;
        EventOnPVPButtonClick = null;
        EventOnPVEExButtonClick = null;
        EventOnPVEButtonClick = null;
        EventOnPackageButtonClick = null;
        EventOnMallButtonClick = null;
        EventOnMailButtonClick = null;
        EventOnKongfuButtonClick = null;
        EventOnExplodeButtonClick = null;
        EventOnEquipmentButtonClick = null;
        EventOnDailyButtonClick = null;
        EventOnCharacterButtonClick = null;
        EventOnActivityButtonClick = null;
        EventOnFormationButtonClick = null;
        EventOnCardClick = null;
        EventOnSignInyButtonClick = null;
        EventOnCharacterShowDrag = null;
        EventOnCharacterShowPress = null;
        EventOnPlayerInfoButtonClick = null;
        EventOnGoldMoneyButtonClick = null;
        EventOnFirstRechargeButtonClick = null;
        EventOnDaoChangButtonClick = null;
        EventOnFriendButtonClick = null;
        EventOnCharacterShowClick = null;
        EventOnCharacterRewardButtonClick = null;
        EventOnHandBookButtonClick = null;
        EventOnChatButtonClick = null;
    }

    /// <summary>
    /// Each handler ignores the sender object and checks for null before invoking, because an event
    /// with no subscribers is null.
    /// </summary>
    private void OnSettingsButtonClick(GameObject go)
    {
        if (EventOnSettingsButtonClick != null)
            EventOnSettingsButtonClick();
    }

    private void OnPVPButtonClick(GameObject go)
    {
        if (EventOnPVPButtonClick != null)
            EventOnPVPButtonClick();
    }

    private void OnPVEExButtonClick(GameObject go)
    {
        if (EventOnPVEExButtonClick != null)
            EventOnPVEExButtonClick();
    }

    private void OnPVEButtonClick(GameObject go)
    {
        if (EventOnPVEButtonClick != null)
            EventOnPVEButtonClick();
    }

    private void OnPackageButtonClick(GameObject go)
    {
        if (EventOnPackageButtonClick != null)
            EventOnPackageButtonClick();
    }

    private void OnOnOffButtonClick(GameObject go)
    {
    }

    private void OnMallButtonClick(GameObject go)
    {
        if (EventOnMallButtonClick != null)
            EventOnMallButtonClick();
    }

    private void OnMailButtonClick(GameObject go)
    {
        if (EventOnMailButtonClick != null)
            EventOnMailButtonClick();
    }

    private void OnKongfuButtonClick(GameObject go)
    {
        if (EventOnKongfuButtonClick != null)
            EventOnKongfuButtonClick();
    }

    private void OnFriendButtonClick(GameObject go)
    {
        if(EventOnFriendButtonClick != null)
            EventOnFriendButtonClick();
    }

    private void OnExplodeButtonClick(GameObject go)
    {
        if (EventOnExplodeButtonClick != null)
            EventOnExplodeButtonClick();
    }

    private void OnEquipmentButtonClick(GameObject go)
    {
        if (EventOnEquipmentButtonClick != null)
            EventOnEquipmentButtonClick();
    }

    private void OnDailyButtonClick(GameObject go)
    {
        if (EventOnDailyButtonClick != null)
            EventOnDailyButtonClick();
    }

    private void OnCharacterButtonClick(GameObject go)
    {
        if (EventOnCharacterButtonClick != null)
            EventOnCharacterButtonClick();
    }

    private void OnPlayerInfoButtonClick(GameObject go)
    {
        if (EventOnPlayerInfoButtonClick != null)
            EventOnPlayerInfoButtonClick();
    }

    private void OnGoldMoneyButtonClick(GameObject go)
    {
        if(EventOnGoldMoneyButtonClick !=null)
            EventOnGoldMoneyButtonClick();
    }

    private void OnActivityButtonClick(GameObject go)
    {
        if (EventOnActivityButtonClick != null)
            EventOnActivityButtonClick();
    }

    private void OnFormationButtonClick(GameObject go)
    {
        if (EventOnFormationButtonClick != null)
            EventOnFormationButtonClick();
    }

    /// <summary>
    /// The sender is compared with each of the five card objects. For example, a click on card2
    /// raises EventOnCardClick(2), and a sender that matches none raises nothing.
    /// </summary>
    private void OnCardClick(GameObject go)
    {
        if (EventOnCardClick != null)
        {
            if (go == card0.gameObject)
            {
                EventOnCardClick(0);
            }
            if (go == card1.gameObject)
            {
                EventOnCardClick(1);
            }
            if (go == card2.gameObject)
            {
                EventOnCardClick(2);
            }
            if (go == card3.gameObject)
            {
                EventOnCardClick(3);
            }
            if (go == card4.gameObject)
            {
                EventOnCardClick(4);
            }

        }
    }

    private void OnSignInyButtonClick(GameObject go)
    {
        if (EventOnSignInyButtonClick != null)
            EventOnSignInyButtonClick();
    }

    /// <summary>
    /// Only the delta is forwarded; the sender object is dropped.
    /// </summary>
    private void OnCharacterShowDrag(GameObject go, Vector2 delta)
    {
        if (EventOnCharacterShowDrag != null)
            EventOnCharacterShowDrag(delta);
    }

    /// <summary>
    /// Forwards press-down as true and release as false.
    /// </summary>
    private void OnCharacterShowPress(GameObject go, bool isPress)
    {
        if (EventOnCharacterShowPress != null)
            EventOnCharacterShowPress(isPress);
    }

    /// <summary>
    /// Shared by the collider and all five cards, so subscribers cannot tell which one was clicked.
    /// </summary>
    private void OnCharacterShowClick(GameObject go)
    {
        if (EventOnCharacterShowClick != null)
        {
            EventOnCharacterShowClick();
        }
    }

    /// <summary>
    /// Raised by the talk reward button that ActiveRewardButton shows and hides.
    /// </summary>
    private void OncharacterRewardButtonClick(GameObject go)
    {
        if(EventOnCharacterRewardButtonClick != null)
        {
            EventOnCharacterRewardButtonClick();
        }
    }

    private void OnFirstRechargeButtonClick(GameObject go)
    {
        if(EventOnFirstRechargeButtonClick != null)
        {
            EventOnFirstRechargeButtonClick();
        }
    }

    private void OnHandBookButtonClick(GameObject go)
    {
        if (EventOnHandBookButtonClick != null)
            EventOnHandBookButtonClick();
    }

    private void OnChatButtonClick(GameObject go)
    {
        if (EventOnChatButtonClick != null)
            EventOnChatButtonClick();
    }

    private void OnDaoChangButtonClick(GameObject go)
    {
        if (EventOnDaoChangButtonClick != null)
            EventOnDaoChangButtonClick();
    }
    #endregion

    #region Getter&Setter

    /// <summary>
    /// Built on first access from the values the card fields hold at that moment. Reassigning card0
    /// to card4 later does not change the cached array.
    /// </summary>
    public UISprite[] cardIcons
    {
        get 
        {
            if (_cardIcons == null)
            {
                _cardIcons = new UISprite[] 
                {
                    card0,
                    card1,
                    card2,
                    card3,
                    card4
                };
            }
            return _cardIcons; 
        }
    }

    /// <summary>
    /// Cached the same way as cardIcons, from the five evolution labels in slot order.
    /// </summary>
    public UILabel[] cardEvolutionLevels
    {
        get
        {
            if (_cardEvolutionLevels == null)
            {
                _cardEvolutionLevels = new UILabel[]
                {
                    Card0Evolution,
                    Card1Evolution,
                    Card2Evolution,
                    Card3Evolution,
                    Card4Evolution
                };
            }
            return _cardEvolutionLevels;
        }
    }

    /// <summary>
    /// Cached slot-ordered reward markers; HideRewardTip iterates all of them.
    /// </summary>
    public UISprite[] cardRewardList
    {
        get
        {
            if (_cardRewardList == null)
            {
                _cardRewardList = new UISprite[]
                {
                    Card0HaveReward,
                    Card1HaveReward,
                    Card2HaveReward,
                    Card3HaveReward,
                    Card4HaveReward
                };
            }
            return _cardRewardList;
        }
    }

    /// <summary>
    /// Cached slot-ordered overfly widgets used by SetOverflyLevel.
    /// </summary>
    public CardOverflyInfoUIController[] cardOverflyList {
        get {
            if (_cardOverflyList == null)
            {
                _cardOverflyList = new CardOverflyInfoUIController[]
                {
                    OverFly0,
                    OverFly1,
                    OverFly2,
                    OverFly3,
                    OverFly4
                };
            }
        return _cardOverflyList;
        }
    }

    #endregion
}
