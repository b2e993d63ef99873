// Stand-in for the iTween tweening library: MoveTo, RotateTo and ScaleFrom, moved frame by frame from the frame after
// they start (linear easing), ending exactly on the target and then sending oncomplete with SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear, easeInSine, easeInOutQuad, easeInBounce, easeInQuint, easeOutBack }

    internal class Tween
    {
        public GameObject go;
        public string kind;
        public Vector3 from, to;
        public float time, elapsed;
        public int frame;
        public Hashtable args;
    }

    internal static List<Tween> running = new List<Tween>();

    public static Hashtable Hash(params object[] pairs)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < pairs.Length; i += 2) table[pairs[i]] = pairs[i + 1];
        return table;
    }

    static Vector3 Target(Vector3 current, Hashtable args)
    {
        for (int i = 0; i < 3; i++)
            if (args["xyz"[i].ToString()] is object v) current[i] = Convert.ToSingle(v);
        return current;
    }

    static float Duration(Hashtable args, float distance) =>
        args["time"] is object t ? Convert.ToSingle(t) : args["speed"] is object s ? distance / Convert.ToSingle(s) : 1;

    static void Begin(GameObject go, string kind, Vector3 from, Vector3 to, float time, Hashtable args)
    {
        running.RemoveAll(t => t.go == go && t.kind == kind);
        running.Add(new Tween { go = go, kind = kind, from = from, to = to, time = time, args = args, frame = UnityEngine.Time.frameCount });
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var from = target.transform.position;
        var to = Target(from, args);
        Begin(target, "move", from, to, Duration(args, Vector3.Distance(from, to)), args);
    }

    /// <summary>Euler angles, each taken the short way round.</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        var from = target.transform.eulerAngles;
        var to = Target(from, args);
        float most = 0;
        for (int i = 0; i < 3; i++)
        {
            float delta = ((to[i] - from[i]) % 360 + 540) % 360 - 180;
            to[i] = from[i] + delta;
            most = Math.Max(most, Math.Abs(delta));
        }
        Begin(target, "rotate", from, to, Duration(args, most), args);
    }

    /// <summary>Sets the given scale at once and tweens back to the object's own scale.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        var to = target.transform.localScale;
        var from = Target(to, args);
        target.transform.localScale = from;
        Begin(target, "scale", from, to, Duration(args, Vector3.Distance(from, to)), args);
    }

    internal static void Tick(float dt)
    {
        foreach (var t in running.ToList())
        {
            if (!running.Contains(t) || t.frame == UnityEngine.Time.frameCount) continue;
            if (!t.go) { running.Remove(t); continue; }
            t.elapsed += dt;
            // Progress is linear in time whatever easetype is given, and delay is not read. iTween
            // eases by the easetype argument, or easeOutExpo when none is given, and waits out any
            // delay before starting.
            float k = t.time > 0 ? Math.Min(1, t.elapsed / t.time) : 1;
            var v = t.from + (t.to - t.from) * k;
            if (t.kind == "move") t.go.transform.position = v;
            else if (t.kind == "rotate") t.go.transform.rotation = Quaternion.Euler(v);
            else t.go.transform.localScale = v;
            if (k < 1) continue;
            running.Remove(t);
            if (t.args["oncomplete"] is string message)
                ((t.args["oncompletetarget"] as GameObject) ?? t.go).SendMessage(message, t.args["oncompleteparams"]);
        }
    }
}
