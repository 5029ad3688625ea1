// Stand-in for iTween (the tweening library): plain, only ValueTo; not the real library.
using System.Collections;
using UnityEngine;

/// <summary>
/// A running ValueTo: each frame (scaled time) moves a value from "from" to "to" over "time" seconds,
/// sends "onupdate" with the value to "onupdatetarget", at the end "oncomplete" to "oncompletetarget",
/// then removes itself. Both targets default to the object tweened.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutQuad
    }

    float from, to, time, elapsed;
    EaseType easeType;
    string onUpdate, onComplete;
    GameObject onUpdateTarget, onCompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = System.Convert.ToSingle(args["from"]);
        tween.to = System.Convert.ToSingle(args["to"]);
        tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        tween.onUpdate = (string)args["onupdate"];
        tween.onComplete = (string)args["oncomplete"];
        tween.onUpdateTarget = args.ContainsKey("onupdatetarget") ? (GameObject)args["onupdatetarget"] : target;
        tween.onCompleteTarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.enabled = false;
            Destroy(tween);
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        if (easeType == EaseType.easeOutQuad)
            t = t * (2f - t);
        if (onUpdate != null)
            onUpdateTarget.SendMessage(onUpdate, from + (to - from) * t);
        if (elapsed < time)
            return;
        enabled = false;
        Destroy(this);
        if (onComplete != null)
            onCompleteTarget.SendMessage(onComplete);
    }
}
