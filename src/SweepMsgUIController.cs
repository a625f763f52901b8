/*
 * Switches the sweep message between the multi-run box and the single-run box; each Init method
 * activates one box and deactivates the other, so exactly one of them shows afterwards.
 */
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.LogicData;

public class SweepMsgUIController : UIControllerBase 
{
    #region auto bind components

    [AutoBind]
    public SweepMsgTimesBoxUIController SweepMsgTimesBox;

    /// <summary>
    /// The box for a single sweep: the same list, with one row.
    /// </summary>
    [AutoBind]
    public SweepMsgTimesBoxUIController SweepMsg1TimeBox;
    #endregion

    #region methods

    void Awake()
    {
    }

    public void InitMsgForMultiSweep()
    {
        SweepMsgTimesBox.gameObject.SetActive(true);
        SweepMsg1TimeBox.gameObject.SetActive(false);
    }

    public void InitMsgForOnceSweep()
    {
        SweepMsg1TimeBox.gameObject.SetActive(true);
        SweepMsgTimesBox.gameObject.SetActive(false);
    }
    #endregion
}
