// Stand-in for the iTween plug-in: tweens of a GameObject's position, rotation and scale over a
// time, run by an iTween component on the object each frame with Time.deltaTime. Easing other
// than linear is not shaped; the end values are the plug-in's.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInCubic
    }

    private enum Kind
    {
        Position,
        Rotation,
        Scale,
        Shake
    }

    private sealed class Tween
    {
        public Kind kind;
        public bool isLocal;
        public Vector3 from;
        public Vector3 to;
        public float time;
        public float elapsed;
    }

    private readonly List<Tween> _tweens = new List<Tween>();

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Add(target, Kind.Position, false, target.transform.position, position, time);
    }

    /// <summary>
    /// Moves from the hash's x, y and z (the others keep their value) back to where the object is.
    /// </summary>
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        var isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        var current = isLocal ? target.transform.localPosition : target.transform.position;
        var from = new Vector3(Value(args, "x", current.x), Value(args, "y", current.y), Value(args, "z", current.z));
        Add(target, Kind.Position, isLocal, from, current, Value(args, "time", 1f));
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        Add(target, Kind.Rotation, false, target.transform.rotation.eulerAngles, rotation, time);
    }

    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        Add(target, Kind.Scale, true, scale, target.transform.localScale, time);
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Add(target, Kind.Shake, true, target.transform.localPosition, amount, time);
    }

    /// <summary>
    /// Ends the object's tweens where they are.
    /// </summary>
    public static void Stop(GameObject target)
    {
        var component = target.GetComponent<iTween>();
        if (component != null)
            component._tweens.Clear();
    }

    private static float Value(Hashtable args, string key, float defaultValue)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : defaultValue;
    }

    private static void Add(GameObject target, Kind kind, bool isLocal, Vector3 from, Vector3 to, float time)
    {
        var component = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        // A new tween replaces the object's tween of the same kind; a shake and a move share the position.
        component._tweens.RemoveAll(t => t.kind == kind || (kind == Kind.Shake && t.kind == Kind.Position) || (kind == Kind.Position && t.kind == Kind.Shake));
        var tween = new Tween { kind = kind, isLocal = isLocal, from = from, to = to, time = time };
        component._tweens.Add(tween);
        component.Apply(tween, 0f);
    }

    private void Update()
    {
        foreach (var tween in _tweens.ToArray())
        {
            tween.elapsed += Time.deltaTime;
            Apply(tween, tween.time > 0f ? Mathf.Clamp01(tween.elapsed / tween.time) : 1f);
            if (tween.elapsed >= tween.time)
                _tweens.Remove(tween);
        }
    }

    private void Apply(Tween tween, float t)
    {
        switch (tween.kind)
        {
            case Kind.Position:
                if (tween.isLocal)
                    transform.localPosition = Vector3.Lerp(tween.from, tween.to, t);
                else
                    transform.position = Vector3.Lerp(tween.from, tween.to, t);
                break;
            case Kind.Rotation:
                var euler = new Vector3(LerpAngle(tween.from.x, tween.to.x, t), LerpAngle(tween.from.y, tween.to.y, t), LerpAngle(tween.from.z, tween.to.z, t));
                transform.rotation = Quaternion.Euler(euler.x, euler.y, euler.z);
                break;
            case Kind.Scale:
                transform.localScale = Vector3.Lerp(tween.from, tween.to, t);
                break;
            case Kind.Shake:
                // The shake fades out and ends where the object started.
                var strength = 1f - t;
                var random = new Vector3(RandomSign(), RandomSign(), RandomSign());
                transform.localPosition = tween.from + Vector3.Scale(tween.to, random) * strength;
                break;
        }
    }

    private static readonly System.Random _random = new System.Random();

    private static float RandomSign()
    {
        return (float)(_random.NextDouble() * 2.0 - 1.0);
    }

    private static float LerpAngle(float a, float b, float t)
    {
        var delta = ((b - a) % 360f + 540f) % 360f - 180f;
        return a + delta * t;
    }
}
