// Stand-in for NGUI: input side (UICamera.Notify, event listener, button, toggle, input field, bars).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public bool useMouse = true;
    public bool useTouch = true;

    // What NGUI does for an event on an object: the message goes to its scripts if it is active.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    void OnClick() { if (this.onClick != null) this.onClick(this.gameObject); }
    void OnPress(bool isPressed) { if (this.onPress != null) this.onPress(this.gameObject, isPressed); }
    void OnDrag(Vector2 delta) { if (this.onDrag != null) this.onDrag(this.gameObject, delta); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] private bool mIsEnabled = true;

    // A disabled button takes no touch (its collider is off in NGUI).
    public bool isEnabled { get { return this.enabled && this.mIsEnabled; } set { this.mIsEnabled = value; } }

    protected virtual void OnClick()
    {
        if (current == null && this.isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(this.onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] private bool mIsActive;
    private bool mStarted;

    public bool value
    {
        get { return this.mStarted ? this.mIsActive : this.startsActive; }
        set { this.Set(value); }
    }

    void Start()
    {
        if (!this.mStarted)
        {
            this.mIsActive = !this.startsActive;
            this.mStarted = true;
            this.Set(this.startsActive);
        }
    }

    void OnClick()
    {
        if (this.enabled)
        {
            this.value = !this.value;
        }
    }

    // A change runs onChange with current set to this toggle; a change made inside it runs none.
    public void Set(bool state)
    {
        if (!this.mStarted)
        {
            this.mIsActive = state;
            this.startsActive = state;
            return;
        }
        if (this.mIsActive == state)
        {
            return;
        }
        this.mIsActive = state;
        if (current == null)
        {
            current = this;
            try
            {
                EventDelegate.Execute(this.onChange);
            }
            finally
            {
                current = null;
            }
        }
    }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected string mValue = "";

    public string value
    {
        get { return this.mValue; }
        set
        {
            value = value ?? "";
            if (value == this.mValue)
            {
                return;
            }
            this.mValue = value;
            if (this.label != null)
            {
                this.label.text = value;
            }
            EventDelegate.Execute(this.onChange);
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return this.mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == this.mValue)
            {
                return;
            }
            this.mValue = v;
            EventDelegate.Execute(this.onChange);
        }
    }
}

public class UIScrollBar : UIProgressBar
{
}
