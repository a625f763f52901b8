using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;

/// <summary>
/// Guild log panel; its close button is not wired in Awake, so EventOnCloseButtonClick is not
/// raised yet.
/// </summary>
public class GuildLogUIController : UIControllerBase
{
    [AutoBind] public UIButton CloseButton;

    [HideInInspector]
    public event System.Action EventOnCloseButtonClick;
    public void Awake()
    {
    }
    private void OnCloseButtonClick(UnityEngine.GameObject go) {
        if (EventOnCloseButtonClick != null) {
            EventOnCloseButtonClick();
        }
    }

}
