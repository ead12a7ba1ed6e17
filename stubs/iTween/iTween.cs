// Stand-in for the iTween tween plugin (third-party): MoveTo with the keys the game uses
// (x, y, z, time, easeType, oncomplete, oncompleteparams, oncompletetarget).
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuint, easeInBack }

    /// <summary>
    /// Only an EaseType value is read here, and a missing key gives easeOutQuint; real iTween also
    /// accepts the ease as a string and defaults to easeOutExpo.
    /// </summary>
    private Vector3 m_From, m_To;
    private float m_Time, m_Elapsed;
    private EaseType m_Ease;
    private Hashtable m_Args;

    /// <summary>
    /// Moves target's world position to (x, y, z) over time seconds, then calls oncomplete.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_Args = args;
        tween.m_From = target.transform.position;
        tween.m_To = new Vector3(_Float(args, "x", tween.m_From.x), _Float(args, "y", tween.m_From.y), _Float(args, "z", tween.m_From.z));
        tween.m_Time = _Float(args, "time", 1f);
        // Only an EaseType value is read here, and a missing key gives easeOutQuint; real iTween
        // also accepts the ease as a string and defaults to easeOutExpo.
        tween.m_Ease = args.ContainsKey("easeType") ? (EaseType)args["easeType"] : EaseType.easeOutQuint;
    }

    void Update()
    {
        m_Elapsed += Time.deltaTime;
        float t = m_Time <= 0 ? 1f : Mathf.Clamp01(m_Elapsed / m_Time);
        float k = _Ease(m_Ease, t);
        transform.position = m_From + (m_To - m_From) * k;
        if (t < 1f)
            return;
        Destroy(this);
        if (m_Args.ContainsKey("oncomplete"))
        {
            GameObject target = m_Args.ContainsKey("oncompletetarget") ? (GameObject)m_Args["oncompletetarget"] : gameObject;
            _Call(target, (string)m_Args["oncomplete"], m_Args["oncompleteparams"]);
        }
    }

    static void _Call(GameObject target, string method, object param)
    {
        foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo mi = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (mi != null)
                mi.Invoke(mb, mi.GetParameters().Length == 1 ? new object[] { param } : null);
        }
    }

    static float _Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeOutQuint: t -= 1; return t * t * t * t * t + 1;
            case EaseType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
            default: return t;
        }
    }

    static float _Float(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }
}
