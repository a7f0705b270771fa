// Small replacement for iTween, not iTween itself: MoveBy moves the object's transform by the hash's "x" (and
// "y", "z" if given) over its "time", linearly, one frame at a time, and then stops.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    Vector3 amount;
    float time, done;

    public static void MoveBy(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.amount = new Vector3(Get(args, "x"), Get(args, "y"), Get(args, "z"));
        tween.time = Get(args, "time");
    }

    static float Get(Hashtable args, string key)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0;
    }

    void Update()
    {
        float before = done;
        done = Math.Min(done + Time.deltaTime, time);
        float f = (done - before) / time;
        Vector3 p = transform.position;
        transform.position = new Vector3(p.x + amount.x * f, p.y + amount.y * f, p.z + amount.z * f);
    }
}
