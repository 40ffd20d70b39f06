// Stand-in for the iTween tween plug-in: each tween sets its target value at once (a scale only when its
// time is over; shakes change nothing) and, after its time in game seconds, sends "oncomplete" by name;
// the waiting runs on a hidden iTween component.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInBack, easeOutBounce, easeOutQuint }

    private static readonly List<iTween> _waiting = new List<iTween>();

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (true.Equals(args["islocal"]))
        {
            target.transform.localPosition = (Vector3)args["position"];
        }
        else
        {
            target.transform.position = (Vector3)args["position"];
        }
        Complete(target, args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        // The scale is reached when the time is over: a shrinking laser still hits meanwhile.
        Vector3 scale = (Vector3)args["scale"];
        Complete(target, args, () => target.transform.localScale = scale);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        float z = Convert.ToSingle(args["z"]);
        if (true.Equals(args["islocal"]))
        {
            Vector3 e = target.transform.localEulerAngles;
            target.transform.localEulerAngles = new Vector3(e.x, e.y, z);
        }
        else
        {
            Vector3 e = target.transform.eulerAngles;
            target.transform.eulerAngles = new Vector3(e.x, e.y, z);
        }
        Complete(target, args);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        // The onupdate message is sent once, with the final "to" value, where iTween sends it
        // every frame with values passing from "from" to "to".
        if (args["onupdate"] != null)
        {
            GameObject receiver = args["onupdatetarget"] as GameObject ?? target;
            receiver.SendMessage((string)args["onupdate"], Convert.ToSingle(args["to"]));
        }
        Complete(target, args);
    }

    /// <summary>
    /// The angles are set in this one call, where iTween's RotateUpdate is meant to be called each
    /// frame and turns only part of the way each time.
    /// </summary>
    public static void RotateUpdate(GameObject target, Vector3 rotation, float time)
    {
        target.transform.eulerAngles = rotation;
    }

    public static void ShakeScale(GameObject target, Vector3 amount, float time)
    {
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
    }

    public static void Stop()
    {
        foreach (iTween tween in _waiting.ToArray())
        {
            if (tween)
            {
                tween.StopAllCoroutines();
            }
        }
        _waiting.Clear();
    }

    public static void Stop(GameObject target)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween != null)
        {
            tween.StopAllCoroutines();
            _waiting.Remove(tween);
        }
    }

    private static void Complete(GameObject target, Hashtable args, Action done = null)
    {
        if (args["oncomplete"] == null && done == null)
        {
            return;
        }
        iTween tween = target.GetComponent<iTween>();
        if (tween == null)
        {
            tween = target.AddComponent<iTween>();
        }
        if (!_waiting.Contains(tween))
        {
            _waiting.Add(tween);
        }
        GameObject receiver = args["oncompletetarget"] as GameObject ?? target;
        float time = Convert.ToSingle(args["time"]) + Convert.ToSingle(args["delay"]);
        tween.StartCoroutine(tween.SendLater(time, receiver, (string)args["oncomplete"], done));
    }

    private IEnumerator SendLater(float time, GameObject receiver, string message, Action done)
    {
        yield return new WaitForSeconds(time);
        done?.Invoke();
        if (message != null)
        {
            receiver.SendMessage(message);
        }
    }
}
