// Stands in for iTween, the tweening library: MoveTo, ScaleTo, RotateTo and ShakeRotation move a
// transform to its target over "time" seconds of game time (1 s when absent). Each tween is an
// iTween component on the target that steps in Update and removes itself when done.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private string type;
    private Hashtable args;
    private bool running;
    private bool isLocal;
    private float time;
    private float elapsed;
    private float swing = 1f;
    private Vector3 from;
    private Vector3 to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", args);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, "rotate", args);
    }

    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        Launch(target, "shake", args);
    }

    private static void Launch(GameObject target, string type, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.args = args;
    }

    void Start()
    {
        time = Number("time", 1f);
        isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        // As in iTween, a new tween of the same kind takes over from one still running, unless it
        // is the very same tween again, which is then dropped.
        foreach (iTween other in gameObject.GetComponents<iTween>())
        {
            if (other == this || !other.running || other.type != type)
            {
                continue;
            }
            if (other.SameArgs(args))
            {
                running = false;
                Destroy(this);
                return;
            }
            other.running = false;
            Destroy(other);
        }
        running = true;
        Begin();
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float t = time > 0f && elapsed < time ? elapsed / time : 1f;
        Apply(t);
        if (t >= 1f)
        {
            running = false;
            Destroy(this);
        }
    }

    private void Begin()
    {
        from = Current();
        to = from;
        string whole = type == "move" ? "position" : type == "scale" ? "scale" : "rotation";
        if (type != "shake" && args[whole] is Vector3)
        {
            to = (Vector3)args[whole];
        }
        if (type == "shake")
        {
            to = Vector3.zero;
        }
        to.x = Number("x", to.x);
        to.y = Number("y", to.y);
        to.z = Number("z", to.z);
        if (type == "rotate")
        {
            // Each angle turns the short way round, as iTween does.
            to = new Vector3(from.x + Turn(from.x, to.x), from.y + Turn(from.y, to.y), from.z + Turn(from.z, to.z));
        }
    }

    private void Apply(float t)
    {
        if (type == "shake")
        {
            // Swings to one side and the other in turn by a fading share of the amount; at the end
            // it is where it began.
            swing = -swing;
            Set(from + to * (swing * (1f - t)));
        }
        else
        {
            Set(from + (to - from) * t);
        }
    }

    private Vector3 Current()
    {
        if (type == "move")
        {
            return isLocal ? transform.localPosition : transform.position;
        }
        if (type == "scale")
        {
            return transform.localScale;
        }
        return isLocal ? transform.localEulerAngles : transform.eulerAngles;
    }

    private void Set(Vector3 value)
    {
        if (type == "move" && isLocal)
        {
            transform.localPosition = value;
        }
        else if (type == "move")
        {
            transform.position = value;
        }
        else if (type == "scale")
        {
            transform.localScale = value;
        }
        else if (isLocal)
        {
            transform.localEulerAngles = value;
        }
        else
        {
            transform.eulerAngles = value;
        }
    }

    private float Number(string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    private static float Turn(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f)
        {
            d -= 360f;
        }
        if (d < -180f)
        {
            d += 360f;
        }
        return d;
    }

    private bool SameArgs(Hashtable other)
    {
        if (other.Count != args.Count)
        {
            return false;
        }
        foreach (DictionaryEntry entry in other)
        {
            if (!args.ContainsKey(entry.Key) || !object.Equals(args[entry.Key], entry.Value))
            {
                return false;
            }
        }
        return true;
    }
}
