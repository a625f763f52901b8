/*
 * Rebuilds a grid of text lines from a list on every UpdateInfoItems call by cloning a hidden
 * template. The close button is forwarded to an event that ClearContext empties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of text lines (cloned from the line template) with a close button.
/// </summary>
public class InfoListUIController : UIControllerBase
{
    [AutoBind]
    public UIGrid InfoGrid;
    [AutoBind]
    public UILabel InfoItemTemplate;
    [AutoBind]
    public UIButton CloseButton;

    public event Action eventOnCloseButtonClick;

    private readonly List<UILabel> _items = new List<UILabel>();

    private void Awake()
    {
        // Only the clones should show, so the template is hidden; clones copy its inactive state
        // and are switched on one by one.
        InfoItemTemplate.gameObject.SetActive(false);
        UIEventListener.Get(CloseButton.gameObject).onClick += delegate(GameObject go)
        {
            if (eventOnCloseButtonClick != null)
                eventOnCloseButtonClick();
        };
    }

    public override void ClearContext()
    {
        base.ClearContext();
        eventOnCloseButtonClick = null;
    }

    /// <summary>
    /// One line per text, named Info0, Info1, ...
    /// </summary>
    public void UpdateInfoItems(List<string> infoList)
    {
        foreach (UILabel item in _items)
        {
            // Destroy runs at the end of the frame, so detaching first takes the old lines out of
            // the grid now, and Reposition lays out only the new ones.
            item.transform.parent = null;
            Destroy(item.gameObject);
        }
        _items.Clear();
        foreach (string info in infoList)
        {
            GameObject go = Instantiate(InfoItemTemplate.gameObject) as GameObject;
            // _items.Count is the index of the line being added, so the names follow list order.
            go.name = "Info" + _items.Count;
            go.transform.parent = InfoGrid.transform;
            go.SetActive(true);
            UILabel label = go.GetComponent<UILabel>();
            label.text = info;
            _items.Add(label);
        }
        // An empty list leaves the grid empty.
        InfoGrid.Reposition();
    }
}
