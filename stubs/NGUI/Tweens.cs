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
    public bool oneShot;
    [NonSerialized] private Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        this.Set(call);
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public bool isValid { get { return this.mCallback != null || (this.target != null && !string.IsNullOrEmpty(this.methodName)); } }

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
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate del = list[i];
            if (del == null)
            {
                continue;
            }
            del.Execute();
            if (i >= list.Count || list[i] != del)
            {
                continue;
            }
            if (del.oneShot)
            {
                list.RemoveAt(i--);
            }
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        return list != null && list.Exists(d => d != null && d.isValid);
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        EventDelegate del = list.Find(d => d != null && d.Same(callback));
        if (del == null)
        {
            del = new EventDelegate(callback);
            del.oneShot = oneShot;
            list.Add(del);
        }
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (!list.Contains(ev))
        {
            ev.oneShot = oneShot;
            list.Add(ev);
        }
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list != null && list.RemoveAll(d => d != null && d.Same(callback)) > 0;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        return list != null && list.Remove(ev);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public static UITweener current;
    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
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
            if (Mathf.Abs(this.mAmountPerDelta) != apd)
            {
                this.mAmountPerDelta = this.mAmountPerDelta < 0f ? -apd : apd;
            }
            return this.mAmountPerDelta;
        }
    }

    public float tweenFactor
    {
        get { return this.mFactor; }
        set { this.mFactor = Mathf.Clamp01(value); }
    }

    protected virtual void Start()
    {
        this.Update();
    }

    protected void Update()
    {
        float delta = this.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = this.ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (!this.mStarted)
        {
            this.mStarted = true;
            this.mStartTime = time + this.delay;
        }
        if (time < this.mStartTime)
        {
            return;
        }
        this.mFactor += this.amountPerDelta * delta;
        if (this.style == Style.Loop)
        {
            if (this.mFactor > 1f)
            {
                this.mFactor -= Mathf.Floor(this.mFactor);
            }
        }
        else if (this.style == Style.PingPong)
        {
            if (this.mFactor > 1f)
            {
                this.mFactor = 1f - (this.mFactor - Mathf.Floor(this.mFactor));
                this.mAmountPerDelta = -this.mAmountPerDelta;
            }
            else if (this.mFactor < 0f)
            {
                this.mFactor = -this.mFactor;
                this.mFactor -= Mathf.Floor(this.mFactor);
                this.mAmountPerDelta = -this.mAmountPerDelta;
            }
        }
        if (this.style == Style.Once && (this.duration == 0f || this.mFactor > 1f || this.mFactor < 0f))
        {
            this.mFactor = Mathf.Clamp01(this.mFactor);
            this.Sample(this.mFactor, true);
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
            this.Sample(this.mFactor, false);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (this.method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        }
        else if (this.method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
        }
        else if (this.method == Method.EaseInOut)
        {
            val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
        }
        this.OnUpdate(val, isFinished);
    }

    public void PlayForward() { this.Play(true); }
    public void PlayReverse() { this.Play(false); }

    public void Play(bool forward)
    {
        this.mAmountPerDelta = Mathf.Abs(this.amountPerDelta);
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
        this.Sample(this.mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(this.onFinished, del); }
    public void SetOnFinished(EventDelegate del) { EventDelegate.Set(this.onFinished, del); }
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(this.onFinished, del); }
    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(this.onFinished, del); }
    public void RemoveOnFinished(EventDelegate del) { EventDelegate.Remove(this.onFinished, del); }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get { return this.transform.localPosition; } set { this.transform.localPosition = value; } }
    protected override void OnUpdate(float factor, bool isFinished) { this.value = this.from * (1f - factor) + this.to * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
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
