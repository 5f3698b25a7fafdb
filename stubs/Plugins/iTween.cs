// Stand-in for the iTween plugin (not its code): a component on the tweened object that moves, scales or
// rotates it linearly (the ease type is not applied) after its delay, then sends oncomplete to it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, Scale, Rotate }

    static readonly List<iTween> running = new List<iTween>();
    Kind kind;
    Hashtable args;
    string tweenName, onComplete;
    bool isLocal, begun, stopped, hasTarget;
    float delay, time, waited, elapsed;
    Vector3 from, to;

    /// <summary>
    /// Pairs are read two at a time and a trailing unpaired item is dropped; iTween's own Hash logs
    /// an error and returns null for an odd count.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, null); }
    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveFrom(GameObject target, Vector3 position, float time) { Launch(target, Kind.Move, Hash("time", time), position); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, null); }
    public static void ScaleFrom(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, Hash("time", time), scale); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, null); }

    public static void StopByName(string name)
    {
        foreach (iTween t in running.ToArray()) if (t.tweenName == name) t.Finish(false);
    }

    /// <summary>With a start value ("from"), the object jumps there now and tweens back to where it was.</summary>
    static void Launch(GameObject target, Kind kind, Hashtable args, Vector3? start)
    {
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = args;
        t.tweenName = args["name"] as string;
        // Only oncomplete is read: oncompletetarget and oncompleteparams are ignored, so the
        // message always goes, with no argument, to the tweened object, where iTween would use the
        // given target and parameter.
        t.onComplete = args["oncomplete"] as string;
        t.isLocal = args["islocal"] is bool && (bool)args["islocal"];
        t.delay = Number(args, "delay", 0);
        t.time = Number(args, "time", 1);
        if (start.HasValue)
        {
            t.to = t.Get();
            t.hasTarget = true;
            t.Set(start.Value);
        }
        running.Add(t);
    }

    static float Number(Hashtable args, string key, float absent)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : absent;
    }

    Vector3 Get()
    {
        if (kind == Kind.Scale) return transform.localScale;
        if (kind == Kind.Move) return isLocal ? transform.localPosition : transform.position;
        return isLocal ? transform.localRotation.eulerAngles : transform.eulerAngles;
    }

    void Set(Vector3 v)
    {
        if (kind == Kind.Scale) transform.localScale = v;
        else if (kind == Kind.Move && isLocal) transform.localPosition = v;
        else if (kind == Kind.Move) transform.position = v;
        else if (isLocal) transform.localRotation = Quaternion.Euler(v);
        else transform.rotation = Quaternion.Euler(v);
    }

    Vector3 Target()
    {
        string whole = kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : "rotation";
        if (args[whole] is Vector3) return (Vector3)args[whole];
        Vector3 v = Get();
        v.x = Number(args, "x", v.x);
        v.y = Number(args, "y", v.y);
        v.z = Number(args, "z", v.z);
        return v;
    }

    void Update()
    {
        if (stopped) return;
        waited += Time.deltaTime;
        if (waited < delay - 1e-4f) return;
        if (!begun)
        {
            begun = true;
            from = Get();
            if (!hasTarget) to = Target();
        }
        elapsed += Time.deltaTime;
        float p = time <= 0 ? 1 : Math.Min(1, elapsed / time);
        Vector3 v = from + (to - from) * p;
        if (kind == Kind.Rotate)
            v = new Vector3(Turn(from.x, to.x, p), Turn(from.y, to.y, p), Turn(from.z, to.z, p));
        Set(v);
        if (p >= 1) Finish(true);
    }

    static float Turn(float a, float b, float p)
    {
        float d = ((b - a) % 360 + 540) % 360 - 180;
        return a + d * p;
    }

    void OnDestroy() { running.Remove(this); }

    void Finish(bool completed)
    {
        stopped = true;
        running.Remove(this);
        Destroy(this);
        if (completed && onComplete != null) gameObject.SendMessage(onComplete);
    }
}
