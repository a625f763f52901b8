// Stand-in for NGUI: EventDelegate and the tweens, which reach their end after their duration and then run onFinished.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    [NonSerialized] private Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        this.Set(call);
    }

    public void Set(Callback call)
    {
        this.mCallback = call;
        this.target = call == null ? null : call.Target as MonoBehaviour;
        this.methodName = call == null ? null : call.Method.Name;
    }

    // A delegate set from a script's method still calls it by name after the script is cloned.
    public bool Execute()
    {
        if (this.mCallback != null && (this.target == null || ReferenceEquals(this.mCallback.Target, this.target)))
        {
            this.mCallback();
            return true;
        }
        if (this.target != null && !string.IsNullOrEmpty(this.methodName))
        {
            MethodInfo m = this.target.GetType().GetMethod(this.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null)
            {
                m.Invoke(this.target, null);
                return true;
            }
        }
        return false;
    }

    private bool Same(Callback call)
    {
        return this.mCallback != null && this.mCallback.Equals(call);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list != null)
        {
            foreach (EventDelegate del in list.ToArray())
            {
                if (del != null)
                {
                    del.Execute();
                }
            }
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = list.Find(d => d != null && d.Same(callback));
        if (del == null)
        {
            del = new EventDelegate(callback);
            list.Add(del);
        }
        return del;
    }
}

public abstract class UITweener : MonoBehaviour
{
    public static UITweener current;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private bool mStarted;
    private float mStartTime;
    private float mAmountPerDelta = 1000f;
    private float mFactor;

    // Tweens of a blank prefab wait to be played, as a prefab's tweens played by code do.
    internal override bool enabledWhenSupplied { get { return false; } }

    public float amountPerDelta
    {
        get
        {
            float apd = this.duration > 0f ? 1f / this.duration : 1000f;
            if (Math.Abs(this.mAmountPerDelta) != apd)
            {
                this.mAmountPerDelta = this.mAmountPerDelta < 0f ? -apd : apd;
            }
            return this.mAmountPerDelta;
        }
    }

    protected virtual void Start()
    {
        this.Update();
    }

    // Moves the factor by the frame time; past either end the tween samples that end, turns off and runs onFinished.
    protected void Update()
    {
        if (!this.mStarted)
        {
            this.mStarted = true;
            this.mStartTime = Time.time;
        }
        if (Time.time < this.mStartTime)
        {
            return;
        }
        this.mFactor += this.amountPerDelta * Time.deltaTime;
        if (this.duration == 0f || this.mFactor > 1f || this.mFactor < 0f)
        {
            this.mFactor = Mathf.Clamp01(this.mFactor);
            this.OnUpdate(this.mFactor, true);
            this.enabled = false;
            if (current != this)
            {
                UITweener before = current;
                current = this;
                try
                {
                    EventDelegate.Execute(this.onFinished);
                }
                finally
                {
                    current = before;
                }
            }
        }
        else
        {
            this.OnUpdate(this.mFactor, false);
        }
    }

    public void PlayForward() { this.Play(true); }

    public void Play(bool forward)
    {
        this.mAmountPerDelta = Math.Abs(this.amountPerDelta);
        if (!forward)
        {
            this.mAmountPerDelta = -this.mAmountPerDelta;
        }
        this.enabled = true;
        this.Update();
    }

    public void ResetToBeginning()
    {
        this.mStarted = false;
        this.mFactor = this.amountPerDelta < 0f ? 1f : 0f;
        this.OnUpdate(this.mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(this.onFinished, del); }
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(this.onFinished, del); }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get { return this.transform.localPosition; } set { this.transform.localPosition = value; } }
    protected override void OnUpdate(float factor, bool isFinished) { this.value = this.from * (1f - factor) + this.to * factor; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return this.transform.localScale; } set { this.transform.localScale = value; } }
    protected override void OnUpdate(float factor, bool isFinished) { this.value = this.from * (1f - factor) + this.to * factor; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value { get { return this.transform.localRotation; } set { this.transform.localRotation = value; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        this.value = Quaternion.Euler(new Vector3(Mathf.Lerp(this.from.x, this.to.x, factor), Mathf.Lerp(this.from.y, this.to.y, factor), Mathf.Lerp(this.from.z, this.to.z, factor)));
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIRect rect = this.gameObject.GetComponent<UIRect>();
            return rect == null ? 1f : rect.alpha;
        }
        set
        {
            UIRect rect = this.gameObject.GetComponent<UIRect>();
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { this.value = Mathf.Lerp(this.from, this.to, factor); }
}
