// Stand-in for the iTween plug-in: MoveTo (along a path) and RotateAdd over time, Pause/Resume, oncomplete by name.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInCubic,
        easeOutCubic,
        easeInOutCubic,
        linear,
    }

    private Hashtable args;
    private Vector3[] points;
    private Vector3 rotateFrom;
    private Vector3 rotateBy;
    private bool rotate;
    private bool isLocal;
    private float time = 1f;
    private float delay;
    private float elapsed;
    private EaseType ease = EaseType.easeOutQuad;
    private bool paused;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            h[args[i]] = args[i + 1];
        }
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.Init(args);
        Vector3 now = t.isLocal ? target.transform.localPosition : target.transform.position;
        if (args["path"] is Vector3[])
        {
            Vector3[] path = (Vector3[])args["path"];
            bool fromStart = args["movetopath"] is bool && (bool)args["movetopath"];
            t.points = new Vector3[path.Length + (fromStart ? 1 : 0)];
            if (fromStart)
            {
                t.points[0] = now;
            }
            path.CopyTo(t.points, fromStart ? 1 : 0);
        }
        else
        {
            t.points = new Vector3[] { now, Vec(args, "position", now) };
        }
    }

    public static void RotateAdd(GameObject target, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.Init(args);
        t.rotate = true;
        t.rotateFrom = target.transform.localEulerAngles;
        t.rotateBy = Vec(args, "amount", Vector3.zero);
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            t.paused = true;
        }
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            t.paused = false;
        }
    }

    private static float Num(object o) { return System.Convert.ToSingle(o); }

    // The vector under key (else v), with any of "x", "y", "z" given on their own in its place.
    private static Vector3 Vec(Hashtable args, string key, Vector3 v)
    {
        v = args[key] is Vector3 ? (Vector3)args[key] : v;
        v.x = args.Contains("x") ? Num(args["x"]) : v.x;
        v.y = args.Contains("y") ? Num(args["y"]) : v.y;
        v.z = args.Contains("z") ? Num(args["z"]) : v.z;
        return v;
    }

    private void Init(Hashtable a)
    {
        this.args = a;
        this.time = a.Contains("time") ? Num(a["time"]) : (a.Contains("speed") ? 1f : this.time);
        this.delay = a.Contains("delay") ? Num(a["delay"]) : 0f;
        this.isLocal = a["islocal"] is bool && (bool)a["islocal"];
        this.ease = a["easetype"] is EaseType ? (EaseType)a["easetype"] : this.ease;
    }

    void Update()
    {
        if (this.args == null || this.paused)
        {
            return;
        }
        this.elapsed += Time.deltaTime;
        if (this.elapsed < this.delay)
        {
            return;
        }
        float p = this.time <= 0f ? 1f : Mathf.Clamp01((this.elapsed - this.delay) / this.time);
        this.Apply(this.Ease(p));
        if (p >= 1f)
        {
            Hashtable a = this.args;
            this.args = null;
            Object.Destroy(this);
            if (a["oncomplete"] is string)
            {
                GameObject target = a["oncompletetarget"] as GameObject ?? this.gameObject;
                target.SendMessage((string)a["oncomplete"], a["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private float Ease(float p)
    {
        switch (this.ease)
        {
            case EaseType.linear: return p;
            case EaseType.easeInQuad: return p * p;
            case EaseType.easeOutQuad: return -p * (p - 2f);
            case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : -1f + (4f - 2f * p) * p;
            case EaseType.easeInCubic: return p * p * p;
            case EaseType.easeOutCubic: return (p - 1f) * (p - 1f) * (p - 1f) + 1f;
            default: return p < 0.5f ? 4f * p * p * p : (p - 1f) * (2f * p - 2f) * (2f * p - 2f) + 1f;
        }
    }

    // A path is followed piece by piece, each piece taking time in proportion to its length.
    private void Apply(float e)
    {
        if (this.rotate)
        {
            this.transform.localEulerAngles = this.rotateFrom + this.rotateBy * e;
            return;
        }
        float total = 0f;
        for (int i = 1; i < this.points.Length; i++)
        {
            total += Vector3.Distance(this.points[i - 1], this.points[i]);
        }
        Vector3 pos = this.points[this.points.Length - 1];
        float left = total * e;
        for (int i = 1; i < this.points.Length && e < 1f; i++)
        {
            float len = Vector3.Distance(this.points[i - 1], this.points[i]);
            if (left <= len)
            {
                pos = Vector3.Lerp(this.points[i - 1], this.points[i], len > 0f ? left / len : 1f);
                break;
            }
            left -= len;
        }
        if (this.isLocal)
        {
            this.transform.localPosition = pos;
        }
        else
        {
            this.transform.position = pos;
        }
    }
}
