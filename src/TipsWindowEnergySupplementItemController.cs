/*
 * Fills a tip for buying energy with gold: the cost, the amount restored, and a string-table line
 * formatted with the remaining supply count.
 */
using UnityEngine;
using Quaterex.ProjectM.LogicData;

public class TipsWindowEnergySupplementItemController : UIControllerBase
{
    #region auto bind components
    [AutoBind("GoldNumLabel")]
    public UILabel goldNumLabel;

    [AutoBind("ReleaseCountLabel")]
    public UILabel releaseCountLabel;

    [AutoBind("StrengthValueLabel")]
    public UILabel strengthValueLabel;
    #endregion

    #region functional methods
    void Awake()
    {
    }

    public void SetTipsInfoForEnergySupply(int goldCost, int supplyValue, int releaseSupplyCount)
    {
        goldNumLabel.text = goldCost.ToString();
        strengthValueLabel.text = supplyValue.ToString();
        // releaseSupplyCount is the single format argument passed to the string-table text.
        releaseCountLabel.text = string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForReleaseRefreshCount_1", string.Empty).Value, releaseSupplyCount.ToString());
    }
    #endregion
}
