// Stand-in for NGUI: widgets (label, sprite, texture), atlases, panels and the UI root, holding their state.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mDepth;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;

    public Color color { get { return this.mColor; } set { this.mColor = value; } }
    public override float alpha { get { return this.mColor.a; } set { this.mColor.a = value; } }
    public int depth { get { return this.mDepth; } set { this.mDepth = value; } }
    public virtual int width { get { return this.mWidth; } set { this.mWidth = value; } }
    public virtual int height { get { return this.mHeight; } set { this.mHeight = value; } }
    public Vector2 localSize { get { return new Vector2(this.width, this.height); } }
}

public class UILabel : UIWidget
{
    [SerializeField] protected string mText = "";

    public string text { get { return this.mText; } set { this.mText = value ?? ""; } }
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
    [SerializeField] private UIAtlas mAtlas;
    [SerializeField] private string mSpriteName;

    public UIAtlas atlas { get { return this.mAtlas; } set { this.mAtlas = value; } }
    public string spriteName { get { return this.mSpriteName; } set { this.mSpriteName = value; } }
}

public class UIPanel : UIRect
{
    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private int mDepth;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion;

    public override float alpha { get { return this.mAlpha; } set { this.mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return this.mDepth; } set { this.mDepth = value; } }
    public float width { get { return this.GetViewSize().x; } }
    public float height { get { return this.GetViewSize().y; } }

    // The clip region's size, or the screen's when the panel does not clip.
    public Vector2 GetViewSize()
    {
        return this.baseClipRegion.z > 0f ? new Vector2(this.baseClipRegion.z, this.baseClipRegion.w) : new Vector2(Screen.width, Screen.height);
    }
}
