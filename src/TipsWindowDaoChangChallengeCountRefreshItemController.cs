/*
 * Fills a tip for buying extra challenge refreshes: the gold cost, the refresh count, and a
 * string-table line formatted with the used count and the maximum.
 */
using UnityEngine;
using Quaterex.ProjectM.LogicData;

public class TipsWindowDaoChangChallengeCountRefreshItemController : UIControllerBase
{
    #region auto bind components
    [AutoBind]
    public UILabel GoldNumLabel;

    [AutoBind]
    public UILabel RefreshCountLabel;

    [AutoBind]
    public UILabel ReleaseCountInfoLabel;
    #endregion

    #region functional methods
    void Awake()
    {
    }

    public void SetTipsForDaoChangChallengeCountRefresh(int goldCost, int refreshCount, int currUsedCount, int maxUsefulCount)
    {
        GoldNumLabel.text = goldCost.ToString();
        RefreshCountLabel.text = refreshCount.ToString();
        // Both counts are passed as strings, the used count first.
        ReleaseCountInfoLabel.text = string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DaoChangActivityChallengeCountRefreshTips", string.Empty).Value, currUsedCount.ToString(), maxUsefulCount.ToString());
    }
    #endregion
}
