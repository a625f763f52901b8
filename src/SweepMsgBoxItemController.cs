/*
 * Fills in one row of a sweep result list: the run's title, three reward numbers and up to four
 * item slots, then plays the reveal of those slots. SetDropItemInfo activates and scales the
 * slots. StartDropItemEffect later reads which slots are active and builds a chain of scale tweens
 * in which each one starts the next when it finishes. AllTweensFinished is the shared flag through
 * which the owning box learns that the chain has ended.
 */
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Protocol;

public class SweepMsgBoxItemController : UIControllerBase
{
    #region auto bind components
    [AutoBind]
    public UILabel EXPValueLabel;

    [AutoBind]
    public UILabel GameEventsPointValueLabel;

    [AutoBind]
    public UILabel GameMoneyValueLabel;

    [AutoBind]
    public GameObject SweepCountInfoRoot;

    [AutoBind]
    public UILabel SweepTimesLabel;

    [AutoBind]
    public GameObject KongfuRobSweepInfoRoot;

    [AutoBind]
    public UILabel KongfuRobSweepInfoLabel;

    [AutoBind]
    public UILabel NoDropItemLabel;

    [AutoBind]
    public GetItemUIItemController Item1;

    [AutoBind]
    public GetItemUIItemController Item2;

    [AutoBind]
    public GetItemUIItemController Item3;

    [AutoBind]
    public GetItemUIItemController Item4;

    [AutoBind("Item1")]
    public TweenScale TweenItem1;

    [AutoBind("Item2")]
    public TweenScale TweenItem2;

    [AutoBind("Item3")]
    public TweenScale TweenItem3;

    [AutoBind("Item4")]
    public TweenScale TweenItem4;
    #endregion

    #region inner data
    /// <summary>
    /// Set true once the last item tween of the chain finishes, or at once when there is no slot to
    /// animate; the parent box polls it before it moves on to the next row.
    /// </summary>
    [HideInInspector]
    public bool AllTweensFinished = false;

    /// <summary>
    /// Filled on first use by SpriteList with the non-null item slots, in order Item1 to Item4.
    /// </summary>
    private List<GetItemUIItemController> _spriteList = new List<GetItemUIItemController>();
    #endregion

    #region common methods
    void Awake()
    {
    }

    public void SetSweepRewardExp(int num)
    {
        EXPValueLabel.text = num.ToString();
    }

    public void SetSweepRewardLegacy(int num)
    {
        GameEventsPointValueLabel.text = num.ToString();
    }

    public void SetSweepRewardGameMoney(int num)
    {
        GameMoneyValueLabel.text = num.ToString();
    }

    /// <summary>
    /// Shows the counted title for a PVE run and hides the fragment title; sweepCount is
    /// zero-based.
    /// </summary>
    public void SetSweepItemTitleByPveBattle(int sweepCount)
    {
        SweepCountInfoRoot.SetActive(true);
        KongfuRobSweepInfoRoot.SetActive(false);

        int sweepCountValue = sweepCount + 1;
        // For sweepCount 0 the string-table key is "Number_1", with "1" passed as the second
        // argument.
        SweepTimesLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Number_" + sweepCountValue.ToString(), sweepCountValue.ToString()).Value;
    }

    /// <summary>
    /// A null fragmentName selects the no-fragment text, formatted with the one-based run number
    /// only; otherwise the fragment name is passed as a second format argument.
    /// </summary>
    public void SetSweepItemTitleByKongfuRobInfo(int sweepCount, string fragmentName = null)
    {
        SweepCountInfoRoot.SetActive(false);
        KongfuRobSweepInfoRoot.SetActive(true);
        
        int sweepCountValue = sweepCount + 1;
        if (fragmentName == null)
        {
            // 没有获得碎片
            KongfuRobSweepInfoLabel.text = string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuRobSweep_NoFragment", string.Empty).Value, sweepCountValue.ToString());
        }
        else
        {
            // 获得碎片
            KongfuRobSweepInfoLabel.text = string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuRobSweep_HasFragment", string.Empty).Value, sweepCountValue.ToString(), fragmentName);
        }
    }

    public void SetVisible(bool isVisible)
    {
        // Only the alpha changes, so the row keeps its place and height in the layout while it is
        // unseen.
        GetComponent<UIWidget>().alpha = isVisible ? 1 : 0;
    }

    /// <summary>
    /// Read by the parent box both to stack rows and to decide when the scroll view has to move.
    /// </summary>
    public int GetItemHeight()
    {
        return GetComponent<UIWidget>().height;
    }

    public void SetDropItemInfo(List<ProDropItemInfo> dropItemList, Dictionary<string, SpriteInfo> spriteDic, bool needHideItem)
    {
        // Drops past the number of slots are not shown; for example, 4 slots and 2 drops activate
        // slots 0 and 1 and hide slots 2 and 3.
        int maxNumToAdd = Mathf.Min(SpriteList.Count, dropItemList.Count);

        for (int i = 0; i < SpriteList.Count; i++)
        {
            if (i < maxNumToAdd)
            {
                SpriteList[i].gameObject.SetActive(true);
                // With needHideItem the slot starts at zero scale, so it stays unseen until its
                // tween in StartDropItemEffect grows it.
                SpriteList[i].transform.localScale = needHideItem ? Vector3.zero : Vector3.one;
                SpriteList[i].SetDropItem(dropItemList[i], spriteDic, true);
            }
            else
            {
                SpriteList[i].gameObject.SetActive(false);
            }
        }
    }

    public void StartDropItemEffect()
    {
        if (SpriteList.Count == 0)
        {
            // 如果没有掉落道具, 那么就完全不需要进行下面的处理
            AllTweensFinished = true;
            return;
        }

        // Only active slots are animated; with none active there is nothing to play, so the
        // row is flagged as finished at once.
        List<TweenScale> itemTweens = GetValidItemTweens();
        if (itemTweens.Count == 0)
        {
            AllTweensFinished = true;
            return;
        }
        // Builds the chain in list order: each tween's finish callback plays a sound and starts
        // the next tween, so the items appear one after another.
        for (int i = 0; i < itemTweens.Count; i++)
        {
            TweenScale currTween = itemTweens[i];
            // The last tween's callback ends the chain: it removes the callbacks from every tween
            // in the list, so a later StartDropItemEffect does not stack old ones, and then raises
            // the flag.
            if (i == itemTweens.Count - 1)
            {
                // 最后一个道具显示之后
                currTween.AddOnFinished(() =>
                {
                    PMCommonUtility.PlaySoundWithID("SwepGetItem");

                    // 清空之前的回调事件
                    foreach (TweenScale tween in itemTweens)
                    {
                        tween.onFinished.Clear();
                    }
                    AllTweensFinished = true;
                });
                // With a single active slot the last tween is also the first, so it has to be
                // started here.
                if (i == 0)
                {
                    currTween.enabled = true;
                    currTween.ResetToBeginning();
                }
            }
            else if (i == 0)
            {
                TweenScale nextTween = itemTweens[i + 1];
                currTween.AddOnFinished(() =>
                {
                    PMCommonUtility.PlaySoundWithID("SwepGetItem");

                    nextTween.enabled = true;
                    nextTween.ResetToBeginning();
                });

                // Only the first tween is started directly; every later one waits for its
                // predecessor's callback.
                currTween.enabled = true;
                currTween.ResetToBeginning();
            }
            else
            {
                TweenScale nextTween = itemTweens[i + 1];
                currTween.AddOnFinished(() =>
                {
                    PMCommonUtility.PlaySoundWithID("SwepGetItem");

                    nextTween.enabled = true;
                    nextTween.ResetToBeginning();
                });
            }
        }
    }

    /// <summary>
    /// Checks the Item objects directly rather than SpriteList, in order Item1 to Item4, so the
    /// chain follows slot order; each TweenItem is bound to the same object as its Item.
    /// </summary>
    private List<TweenScale> GetValidItemTweens()
    {
        List<TweenScale> res = new List<TweenScale>();
        if (Item1.gameObject.activeSelf)
        {
            res.Add(TweenItem1);
        }
        if (Item2.gameObject.activeSelf)
        {
            res.Add(TweenItem2);
        }
        if (Item3.gameObject.activeSelf)
        {
            res.Add(TweenItem3);
        }
        if (Item4.gameObject.activeSelf)
        {
            res.Add(TweenItem4);
        }
        return res;
    }
    #endregion

    #region inner computing values
    /// <summary>
    /// Built on first use; if every slot is null the list stays empty, so SetDropItemInfo touches
    /// nothing and StartDropItemEffect finishes at once.
    /// </summary>
    private List<GetItemUIItemController> SpriteList
    {
        get
        {
            if (_spriteList.Count == 0)
            {
                if (Item1 != null)
                {
                    _spriteList.Add(Item1);
                }
                if (Item2 != null)
                {
                    _spriteList.Add(Item2);
                }
                if (Item3 != null)
                {
                    _spriteList.Add(Item3);
                }
                if (Item4 != null)
                {
                    _spriteList.Add(Item4);
                }
            }
            return _spriteList;
        }
    }
    #endregion
}
