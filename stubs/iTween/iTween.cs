// Stand-in for iTween: ScaleTo and MoveFrom as a component on the target, so a tween runs only while the
// target is active. At its end the value is exact and `oncomplete` is sent to the target with
// `oncompleteparams`.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuint }

    Func<Vector3> m_Get;

    Action<Vector3> m_Set;

    Vector3 m_From;

    Vector3 m_To;

    bool m_Started;

    float m_Time;

    float m_Delay;

    float m_Elapsed;

    EaseType m_EaseType;

    string m_OnComplete;

    object m_OnCompleteParams;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Transform transform = target.transform;
        Launch(target, args, () => transform.localScale, v => transform.localScale = v, (Vector3)args["scale"]);
    }

    // Puts the target at `position` at once and moves it back to where it was.
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Transform transform = target.transform;
        Vector3 to = transform.localPosition;
        transform.localPosition = (Vector3)args["position"];
        Launch(target, args, () => transform.localPosition, v => transform.localPosition = v, to);
    }

    static void Launch(GameObject target, Hashtable args, Func<Vector3> get, Action<Vector3> set, Vector3 to)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_Get = get;
        tween.m_Set = set;
        tween.m_To = to;
        tween.m_Time = Convert.ToSingle(args["time"] ?? 1f);
        tween.m_Delay = Convert.ToSingle(args["delay"] ?? 0f);
        tween.m_EaseType = args["easetype"] is EaseType easeType ? easeType : EaseType.linear;
        tween.m_OnComplete = args["oncomplete"] as string;
        tween.m_OnCompleteParams = args["oncompleteparams"];
    }

    void Update()
    {
        float deltaTime = Time.deltaTime;
        m_Delay -= deltaTime;
        if (m_Delay > 0)
        {
            return;
        }
        if (!m_Started)
        {
            m_Started = true;
            m_From = m_Get();
            deltaTime = -m_Delay;
        }
        m_Elapsed += deltaTime;
        float k = m_Time > 0 ? Math.Min(1, m_Elapsed / m_Time) : 1;
        if (k < 1)
        {
            m_Set(Vector3.Lerp(m_From, m_To, m_EaseType == EaseType.linear ? k : 1 - (float)Math.Pow(1 - k, 5)));
            return;
        }
        m_Set(m_To);
        Destroy(this);
        if (m_OnComplete != null)
        {
            gameObject.SendMessage(m_OnComplete, m_OnCompleteParams);
        }
    }
}
