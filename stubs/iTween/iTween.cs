// Stand-in for the iTween Unity plug-in: MoveTo puts an iTween component on the object, which moves
// it each frame to a position or along a path's points, for a time or at a speed, with linear or
// ease-out timing, once or ping-pong, then sends "oncomplete" with SendMessage. Gizmos are not drawn.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutExpo,
        linear
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    public bool isRunning;

    private Hashtable m_Args;
    private Vector3[] m_Points;
    private float[] m_Lengths;
    private float m_Duration;
    private float m_Elapsed;
    private bool m_Reverse;
    private EaseType m_Ease = EaseType.easeOutExpo;
    private LoopType m_Loop = LoopType.none;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>Starts a move of the object; a move already on it is replaced.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Stop(target);
        iTween tween = target.AddComponent<iTween>();
        tween.m_Args = args;
    }

    /// <summary>Stops and removes every move on the object.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.isRunning = false;
            Destroy(tween);
        }
    }

    public static void DrawPath(Vector3[] path)
    {
    }

    private void Start()
    {
        Vector3 from = transform.position;
        List<Vector3> points = new List<Vector3>();
        points.Add(from);
        if (m_Args.Contains("path"))
        {
            Vector3[] path = (Vector3[])m_Args["path"];
            for (int i = 0; i < path.Length; i++)
            {
                if (i > 0 || path[i] != from)
                {
                    points.Add(path[i]);
                }
            }
        }
        else
        {
            // Without a position the move stays where it is.
            points.Add(m_Args.Contains("position") ? (Vector3)m_Args["position"] : from);
        }
        m_Points = points.ToArray();
        m_Lengths = new float[m_Points.Length];
        for (int i = 1; i < m_Points.Length; i++)
        {
            m_Lengths[i] = m_Lengths[i - 1] + Vector3.Distance(m_Points[i - 1], m_Points[i]);
        }
        // A speed, when given, sets the time from the path's length.
        m_Duration = m_Args.Contains("speed") ? m_Lengths[m_Lengths.Length - 1] / System.Convert.ToSingle(m_Args["speed"])
            : m_Args.Contains("time") ? System.Convert.ToSingle(m_Args["time"]) : 1f;
        if (m_Args.Contains("easetype"))
        {
            m_Ease = (EaseType)m_Args["easetype"];
        }
        if (m_Args.Contains("looptype"))
        {
            m_Loop = (LoopType)m_Args["looptype"];
        }
        isRunning = true;
    }

    private void Update()
    {
        if (!isRunning)
        {
            return;
        }
        m_Elapsed += Time.deltaTime;
        float t = m_Duration <= 0f ? 1f : Mathf.Clamp01(m_Elapsed / m_Duration);
        float eased = m_Ease == EaseType.linear ? t : 1f - Mathf.Pow(2f, -10f * t);
        transform.position = PointAt(m_Reverse ? 1f - eased : eased);
        if (t < 1f)
        {
            return;
        }
        if (m_Loop == LoopType.none)
        {
            isRunning = false;
            if (m_Args.Contains("oncomplete"))
            {
                gameObject.SendMessage((string)m_Args["oncomplete"], SendMessageOptions.DontRequireReceiver);
            }
            if (this != null)
            {
                Destroy(this);
            }
            return;
        }
        m_Elapsed = 0f;
        m_Reverse = m_Loop == LoopType.pingPong ? !m_Reverse : false;
    }

    /// <summary>The point at that fraction of the path's length.</summary>
    private Vector3 PointAt(float fraction)
    {
        float d = fraction * m_Lengths[m_Lengths.Length - 1];
        for (int i = 1; i < m_Points.Length; i++)
        {
            if (d <= m_Lengths[i] || i == m_Points.Length - 1)
            {
                float segment = m_Lengths[i] - m_Lengths[i - 1];
                return Vector3.Lerp(m_Points[i - 1], m_Points[i], segment <= 0f ? 1f : (d - m_Lengths[i - 1]) / segment);
            }
        }
        return m_Points[0];
    }
}
