/*
 * Lays out a centred row of page-indicator dots cloned from a template dot and keeps one of them
 * highlighted. InitPagePointGroup destroys earlier clones, builds pointCount new ones beside the
 * template, then hides the template. SetSelectedPoint runs after that and remembers its index, so
 * later calls change only two dots.
 */
using UnityEngine;
using System.Collections.Generic;

public class BookUIPageRootController : UIControllerBase
{
    [AutoBind]
    public UISprite LeftBG;

    [AutoBind]
    public UISprite RightBG;

    [AutoBind]
    public BookUIPagePointItemController PagePoint;

    /// <summary>
    /// Gap between neighbouring dots, added on top of each dot's width to give the step between
    /// their positions.
    /// </summary>
    public float distanceBetweenItems = 0;

    private List<BookUIPagePointItemController> _pagePointList = new List<BookUIPagePointItemController>();

    /// <summary>
    /// Null after each rebuild; the first SetSelectedPoint then sets every dot, and later calls
    /// touch only the old and new dots.
    /// </summary>
    private int? _currSelectedPointIndex = null;

    void Awake()
    {
    }


    public void InitPagePointGroup(int pointCount)
    {
        foreach (BookUIPagePointItemController controller in _pagePointList)
        {
            GameObject.Destroy(controller.gameObject);
        }
        _pagePointList.Clear();

        _currSelectedPointIndex = null;

        // The template is shown while it is cloned so the copies start active, and it is hidden
        // again after the loop.
        PagePoint.gameObject.SetActive(true);

        float curr = 0;
        // The row is centred on the template's x with step = width + gap. With odd pointCount the middle
        // point sits on that x: for pointCount 3 and step 30, the points are at -30, 0 and 30. With even
        // pointCount the centre falls between two points: for pointCount 4, -45, -15, 15 and 45.
        if ( (pointCount & 1) == 1)
        {
            curr = PagePoint.transform.localPosition.x
                - (PagePoint.GetItemWidth() + distanceBetweenItems) * (pointCount / 2);
        }
        else
        {
            curr = PagePoint.transform.localPosition.x
                - (PagePoint.GetItemWidth() + distanceBetweenItems) * (pointCount / 2 - 1)
                - (PagePoint.GetItemWidth() / 2.0f + distanceBetweenItems / 2.0f);
        }

        for (int i = 0; i < pointCount; i++)
        {
            GameObject go = Instantiate(PagePoint.gameObject) as GameObject;
            // Clones share the template's parent so their x positions use the same local space;
            // scale is set to one after the reparenting.
            go.transform.parent = PagePoint.transform.parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3
                                         {
                                             x = curr,
                                             y = PagePoint.transform.localPosition.y,
                                             z = PagePoint.transform.localPosition.z
                                         };
            curr += PagePoint.GetItemWidth() + distanceBetweenItems;
            _pagePointList.Add(go.GetComponent<BookUIPagePointItemController>()); 
        }

        PagePoint.gameObject.SetActive(false);
    }

    /// <summary>
    /// On the first call after a rebuild, an index outside the list leaves every dot unselected but
    /// is still stored as the current one.
    /// </summary>
    public void SetSelectedPoint(int index)
    {
        if (!_currSelectedPointIndex.HasValue)
        {
            for (var i = 0; i < _pagePointList.Count; ++i)
            {
                _pagePointList[i].SetSelectedState(i == index);
            }
        }
        else
        {
            if (index == _currSelectedPointIndex.Value)
            {
                return;
            }
            _pagePointList[_currSelectedPointIndex.Value].SetSelectedState(false);
            _pagePointList[index].SetSelectedState(true);   
        }
         
        _currSelectedPointIndex = index;
    }
}
