// Stand-in for the Unity engine: coroutines, yield instructions and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal bool m_WaitEndOfFrame;
        internal int m_EndOfFrame;
        internal Coroutine m_Nested;
        internal string m_Name;
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static bool s_InEndOfFrame;

        sealed class Invocation
        {
            internal MonoBehaviour m_Owner;
            internal string m_Method;
            internal double m_Time;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name = null)
        {
            if (routine == null)
            {
                return null;
            }
            if (Object.IsNull(owner) || !owner.m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + (Object.IsNull(owner) ? "" : owner.name) + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Routine = routine;
            c.m_Name = name;
            s_Running.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                c.m_Done = true;
                return;
            }
            object y = c.m_Routine.Current;
            c.m_ResumeFrame = Time.frameCount + 1;
            c.m_ResumeTime = 0;
            c.m_Nested = null;
            if (y is WaitForSeconds)
            {
                c.m_ResumeTime = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                c.m_WaitEndOfFrame = true;
                c.m_EndOfFrame = s_InEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
            }
            else if (y is Coroutine)
            {
                c.m_Nested = (Coroutine)y;
            }
            else if (y is IEnumerator)
            {
                c.m_Nested = Start(c.m_Owner, (IEnumerator)y);
            }
        }

        static bool Alive(Coroutine c)
        {
            if (!c.m_Done && (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.IsLive))
            {
                c.m_Done = true;
            }
            return !c.m_Done;
        }

        internal static void RunFrame()
        {
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (!Alive(c) || c.m_WaitEndOfFrame || Time.frameCount < c.m_ResumeFrame)
                {
                    continue;
                }
                if (c.m_Nested != null && !c.m_Nested.m_Done)
                {
                    continue;
                }
                if (Time.s_Time + 1e-6 < c.m_ResumeTime)
                {
                    continue;
                }
                Advance(c);
            }
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (inv.m_Time <= Time.s_Time + 1e-6)
                {
                    s_Invokes.Remove(inv);
                    if (!inv.m_Owner.m_Destroyed)
                    {
                        Messages.Send(inv.m_Owner, inv.m_Method, null);
                    }
                }
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        internal static void RunEndOfFrame()
        {
            s_InEndOfFrame = true;
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_WaitEndOfFrame && c.m_EndOfFrame <= Time.frameCount && Alive(c))
                {
                    c.m_WaitEndOfFrame = false;
                    Advance(c);
                }
            }
            s_InEndOfFrame = false;
            s_Running.RemoveAll(c => c.m_Done);
        }

        /// <summary>The owner's coroutines; with a name, only those started by that name.</summary>
        internal static void StopAll(MonoBehaviour owner, string name = null)
        {
            foreach (Coroutine c in s_Running)
            {
                if (c.m_Owner == (object)owner && (name == null || c.m_Name == name))
                {
                    c.m_Done = true;
                }
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            Invocation inv = new Invocation();
            inv.m_Owner = owner;
            inv.m_Method = method;
            inv.m_Time = Time.s_Time + time;
            s_Invokes.Add(inv);
        }

        internal static void Reset()
        {
            s_Running.Clear();
            s_Invokes.Clear();
            s_InEndOfFrame = false;
        }
    }
}
