// Stand-in for the iTween add-on (value tweens only), written from its callers in src/.
// Each ValueTo adds one iTween component to the target; the core ticks it through Update while the
// object is active. Callbacks reach the target through SendMessage, any access level.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutCubic, easeInOutCubic }

    bool vector, begun, done;
    Vector2 from, to;
    float time, delay, elapsed;
    EaseType ease;
    string onstart, onupdate, oncomplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.vector = args["from"] is Vector2;
        t.from = t.vector ? (Vector2)args["from"] : new Vector2(Num(args["from"]), 0);
        t.to = t.vector ? (Vector2)args["to"] : new Vector2(Num(args["to"]), 0);
        // A missing time gives 0 here, so the tween finishes on its first tick; iTween falls back
        // to its one-second default.
        t.time = Num(args["time"]);
        t.delay = Num(args["delay"]);
        // A missing easetype gives linear here, whereas iTween defaults to easeOutExpo.
        t.ease = args["easetype"] is EaseType e ? e : EaseType.linear;
        t.onstart = args["onstart"] as string;
        t.onupdate = args["onupdate"] as string;
        t.oncomplete = args["oncomplete"] as string;
    }

    /// <summary>Ends every tween on the target without oncomplete.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            t.done = true;
            Destroy(t);
        }
    }

    static float Num(object o) { return o == null ? 0f : Convert.ToSingle(o, CultureInfo.InvariantCulture); }

    void Update()
    {
        if (done) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!begun)
        {
            begun = true;
            if (onstart != null) gameObject.SendMessage(onstart);
            if (done) return;
        }
        float p = time <= 0 ? 1f : (elapsed - delay) / time;
        bool last = p >= 1f;
        float e = last ? 1f : Ease(p);
        Vector2 v = last ? to : new Vector2(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e);
        if (onupdate != null) gameObject.SendMessage(onupdate, vector ? (object)v : v.x);
        if (!last || done) return;
        done = true;
        Destroy(this);
        if (oncomplete != null) gameObject.SendMessage(oncomplete);
    }

    float Ease(float p)
    {
        switch (ease)
        {
            case EaseType.easeOutCubic: return 1f - (1f - p) * (1f - p) * (1f - p);
            case EaseType.easeInOutCubic:
                return p < 0.5f ? 4f * p * p * p : 1f - (2f - 2f * p) * (2f - 2f * p) * (2f - 2f * p) / 2f;
            default: return p;
        }
    }
}
