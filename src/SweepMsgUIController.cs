using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.LogicData;

/// <summary>
/// Wrapper that shows the multi-sweep result box.
/// </summary>
public class SweepMsgUIController : UIControllerBase 
{
    #region auto bind components

    [AutoBind]
    public SweepMsgTimesBoxUIController SweepMsgTimesBox;
    #endregion

    #region methods

    void Awake()
    {
    }

    public void InitMsgForMultiSweep()
    {
        SweepMsgTimesBox.gameObject.SetActive(true);
    }
    #endregion
}
