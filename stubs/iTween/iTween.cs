// Stand-in for iTween: a working replacement. Each tween is an iTween component on the tweened GameObject that advances with frame time after its delay,
// eases linearly whatever the ease type, and sends its onupdate and oncomplete callbacks by name, never before the next frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutCubic,
        easeInExpo
    }

    private enum Kind
    {
        Value,
        Move,
        Scale
    }

    private Kind _kind;
    private bool _from;
    private Hashtable _args;
    private string _name;
    private float _time;
    private float _delay;
    private float _elapsed;
    private bool _running;
    private bool _done;
    private bool _isFloat;
    private Vector3 _start;
    private Vector3 _end;

    /// <summary>Key/value pairs, e.g. Hash("position", p, "time", 0.5f).</summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>Sends "onupdate" the value going from "from" to "to" (floats or Vector3s).</summary>
    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, Kind.Value, false, args);

    /// <summary>Moves the world position to "position".</summary>
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, Kind.Move, false, args);

    public static void MoveTo(GameObject target, Vector3 position, float time) => MoveTo(target, Hash("position", position, "time", time));

    /// <summary>Scales the local scale to "scale".</summary>
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, Kind.Scale, false, args);

    public static void ScaleTo(GameObject target, Vector3 scale, float time) => ScaleTo(target, Hash("scale", scale, "time", time));

    /// <summary>Sets the local scale to "scale" when it starts and scales back to the scale it had.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args) => Launch(target, Kind.Scale, true, args);

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Dispose();
        }
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (tween._name == name)
            {
                tween.Dispose();
            }
        }
    }

    private static void Launch(GameObject target, Kind kind, bool from, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween._kind = kind;
        tween._from = from;
        tween._args = args;
        tween._name = args["name"] as string;
        tween._time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween._delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
    }

    private void Update()
    {
        if (_done)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        if (_elapsed < _delay)
        {
            return;
        }
        if (!_running)
        {
            Begin();
        }
        float t = _time > 0f ? Math.Min((_elapsed - _delay) / _time, 1f) : 1f;
        Vector3 value = _start + (_end - _start) * t;
        switch (_kind)
        {
            case Kind.Move:
                transform.position = value;
                break;
            case Kind.Scale:
                transform.localScale = value;
                break;
        }
        Callback("onupdate", _isFloat ? (object)value.x : value);
        if (t >= 1f)
        {
            Dispose();
            Callback("oncomplete", null);
        }
    }

    /// <summary>Reads the end points when the delay is over and, as iTween does, stops the older move or scale tween of this GameObject.</summary>
    private void Begin()
    {
        _running = true;
        switch (_kind)
        {
            case Kind.Value:
                _isFloat = !(_args["from"] is Vector3);
                _start = ToVector(_args["from"]);
                _end = ToVector(_args["to"]);
                break;
            case Kind.Move:
                _start = transform.position;
                _end = (Vector3)_args["position"];
                break;
            case Kind.Scale:
                _start = transform.localScale;
                _end = (Vector3)_args["scale"];
                break;
        }
        if (_from)
        {
            (_start, _end) = (_end, _start);
        }
        if (_kind != Kind.Value)
        {
            foreach (iTween other in GetComponents<iTween>())
            {
                if (other != this && other._running && other._kind == _kind)
                {
                    other.Dispose();
                }
            }
        }
    }

    private static Vector3 ToVector(object value) => value is Vector3 v ? v : new Vector3(Convert.ToSingle(value), 0f, 0f);

    /// <summary>Sends the method named under that key to the key + "target" GameObject, else to the tweened one.</summary>
    private void Callback(string key, object value)
    {
        if (_args[key] is string method)
        {
            GameObject target = _args[key + "target"] as GameObject ?? gameObject;
            target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Dispose()
    {
        _done = true;
        Destroy(this);
    }
}
