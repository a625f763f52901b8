/*
 * A panel with one close button whose click raises EventOnCloseButtonClick, but only when that
 * event has a subscriber.
 */
using UnityEngine;

public class GuildExplainUIController : UIControllerBase
{
    [AutoBind] public UIButton CloseButton;
   
    [HideInInspector]
    public event System.Action EventOnCloseButtonClick;

    public void Awake() {
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
    }
    private void OnCloseButtonClick(GameObject go) {
        if (EventOnCloseButtonClick != null) {
            EventOnCloseButtonClick();
        }
    }
}
