// Stand-in for NGUI: UIGrid places its children by cell size; the scroll view moves its content.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool sorted;
    public bool hideInactive = true;
    private bool mReposition;

    public bool repositionNow { set { if (value) { this.mReposition = true; this.enabled = true; } } }

    void Start()
    {
        this.Reposition();
        this.enabled = false;
    }

    void Update()
    {
        if (this.mReposition)
        {
            this.Reposition();
        }
        this.enabled = false;
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Transform t = this.transform.GetChild(i);
            if (!this.hideInactive || t.gameObject.activeSelf)
            {
                list.Add(t);
            }
        }
        if (this.sorted)
        {
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        return list;
    }

    // Row by row (or column by column), maxPerLine to a line, one cell apart; z is kept.
    public void Reposition()
    {
        this.mReposition = false;
        int x = 0;
        int y = 0;
        foreach (Transform t in this.GetChildList())
        {
            float z = t.localPosition.z;
            t.localPosition = this.arrangement == Arrangement.Horizontal ? new Vector3(this.cellWidth * x, -this.cellHeight * y, z) : new Vector3(this.cellWidth * y, -this.cellHeight * x, z);
            if (++x >= this.maxPerLine && this.maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public UIPanel panel { get { return this.GetComponent<UIPanel>(); } }

    // Nothing to compute without widget bounds: the content stays where it is.
    public void ResetPosition() { }
    public void UpdatePosition() { }
    public void UpdateScrollbars() { }

    public void MoveRelative(Vector3 relative)
    {
        this.transform.localPosition += relative;
        UIPanel p = this.panel;
        if (p != null)
        {
            p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
        }
    }
}
