/*
 * One page-indicator dot made of two stacked sprites, with SetSelectedState showing exactly one of
 * them; the row layout reads the dot's width from the selected sprite.
 */
using UnityEngine;

public class BookUIPagePointItemController : UIControllerBase
{

    [AutoBind]
    public UISprite SelectedPoint;

    [AutoBind]
    public UISprite UnselectedPoint;


    void Awake()
    {
    }

    public int GetItemWidth()
    {
        return SelectedPoint.width;
    }

    public void SetSelectedState(bool isSelected)
    {
        SelectedPoint.gameObject.SetActive(isSelected);
        UnselectedPoint.gameObject.SetActive(!isSelected);
    }
}
