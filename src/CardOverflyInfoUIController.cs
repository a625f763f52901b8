using UnityEngine;

/// <summary>
/// The overfly level badge on a team card of the main scene.
/// </summary>
public class CardOverflyInfoUIController : UIControllerBase
{
    [AutoBind]
    public UILabel OverflyLevelLabel;

    public override void ClearContext()
    {
    }

    public void SetOverflyLevel(int level)
    {
        OverflyLevelLabel.text = level.ToString();
    }
}
