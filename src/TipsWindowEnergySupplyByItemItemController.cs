/*
 * Writes itemNum as plain text into the one label of an energy-by-item tip.
 */
using UnityEngine;
using Quaterex.ProjectM.LogicData;

public class TipsWindowEnergySupplyByItemItemController : UIControllerBase
{
    #region auto bind components
    [AutoBind("Number")]
    public UILabel numberLabel;
    #endregion

    #region functional methods
    void Awake()
    {
    }

    public void SetTipsInfoForEnergySupplyByItem(int itemNum)
    {
        numberLabel.text = itemNum.ToString();
    }
    #endregion
}
