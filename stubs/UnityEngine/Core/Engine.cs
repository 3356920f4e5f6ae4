// Stand-in for the Unity engine: the scene and its player loop (internal; the host drives it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static bool s_Loading;
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_StartPending = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
        internal static bool s_QuitRequested;
        static bool s_QuitSent;

        internal static void AddRoot(GameObject go)
        {
            if (!go.m_IsAsset && !go.m_Destroyed)
            {
                s_Roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_Roots.Remove(go);
        }

        internal static GameObject[] Roots()
        {
            return s_Roots.ToArray();
        }

        /// <summary>Every scene object, depth first in hierarchy order.</summary>
        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject root in Roots())
            {
                foreach (GameObject go in Walk(root.transform, false))
                {
                    yield return go;
                }
            }
        }

        static IEnumerable<GameObject> Walk(Transform t, bool liveOnly)
        {
            GameObject go = t.m_GameObject;
            if (go.m_Destroyed || (liveOnly && !go.m_ActiveSelf) || (liveOnly && go.m_Suspended))
            {
                yield break;
            }
            yield return go;
            foreach (Transform c in t.m_Children.ToArray())
            {
                foreach (GameObject g in Walk(c, liveOnly))
                {
                    yield return g;
                }
            }
        }

        /// <summary>The components of a type on active scene objects, in hierarchy order.</summary>
        internal static IEnumerable<Component> ActiveComponents(Type type)
        {
            foreach (GameObject root in Roots())
            {
                foreach (GameObject go in Walk(root.transform, true))
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        if (GameObject.Matches(c, type))
                        {
                            yield return c;
                        }
                    }
                }
            }
        }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (Component c in ActiveComponents(typeof(T)))
            {
                yield return (T)c;
            }
        }

        // ---- activation ----

        internal static void ComponentAdded(Component c)
        {
            if (c.m_GameObject.IsLive)
            {
                Wake(c);
            }
        }

        /// <summary>A component on an object that is now active: a script wakes, an engine component goes live.</summary>
        static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                AwakeAndEnable(mb);
            }
            else if (!(c is Behaviour) || ((Behaviour)c).enabled)
            {
                c.OnLiveChanged(true);
            }
        }

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                s_Behaviours.Add(mb);
                Messages.Send(mb, "Awake", null);
            }
            if (mb.enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.IsLive)
            {
                mb.m_OnEnableCalled = true;
                if (!mb.m_Started)
                {
                    s_StartPending.Add(mb);
                }
                Messages.Send(mb, "OnEnable", null);
            }
        }

        static void DisableBehaviour(MonoBehaviour mb)
        {
            if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Messages.Send(mb, "OnDisable", null);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (Object.IsNull(b) || !b.m_GameObject.IsLive)
            {
                return;
            }
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null)
            {
                b.OnLiveChanged(b.enabled);
            }
            else if (b.enabled)
            {
                AwakeAndEnable(mb);
            }
            else
            {
                DisableBehaviour(mb);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasLive)
        {
            bool live = go.IsLive;
            if (live == wasLive || go.m_Destroyed)
            {
                return;
            }
            if (live)
            {
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.IsLive)
                {
                    return;
                }
                if (!c.m_Destroyed)
                {
                    Wake(c);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.IsLive)
                {
                    Activate(child.m_GameObject);
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    DisableBehaviour(mb);
                    Coroutines.StopAll(mb);
                }
                else if (!c.m_Destroyed)
                {
                    c.OnLiveChanged(false);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    Deactivate(child.m_GameObject);
                }
            }
        }

        /// <summary>The host's scene loader: objects built now wait, then wake root by root.</summary>
        internal static void FinishLoading()
        {
            List<GameObject> built = new List<GameObject>();
            foreach (GameObject go in AllSceneObjects())
            {
                if (go.m_Suspended)
                {
                    built.Add(go);
                }
            }
            s_Loading = false;
            foreach (GameObject go in built)
            {
                if (go.m_Transform.m_Parent != null && go.m_Transform.m_Parent.m_GameObject.m_Suspended)
                {
                    continue;
                }
                bool wasLive = go.IsLive;
                foreach (GameObject g in Walk(go.transform, false))
                {
                    g.m_Suspended = false;
                }
                ActiveChanged(go, wasLive);
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                if (go.IsLive)
                {
                    Deactivate(go);
                }
                DestroyTree(go);
                if (go.m_Transform.m_Parent != null)
                {
                    go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                }
                else
                {
                    s_Roots.Remove(go);
                }
            }
            else if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted.");
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    DisableBehaviour(mb);
                    Coroutines.StopAll(mb);
                    if (mb.m_Awoken)
                    {
                        Messages.Send(mb, "OnDestroy", null);
                    }
                }
                else if (c.m_GameObject.IsLive)
                {
                    c.OnLiveChanged(false);
                }
                c.m_Destroyed = true;
                c.OnObjectDestroyed();
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
                obj.OnObjectDestroyed();
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Coroutines.StopAll(mb);
                    if (mb.m_Awoken && !mb.m_Destroyed)
                    {
                        Messages.Send(mb, "OnDestroy", null);
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyTree(child.m_GameObject);
            }
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                c.OnObjectDestroyed();
            }
            go.m_Destroyed = true;
        }

        static void ProcessDestroys()
        {
            List<KeyValuePair<Object, double>> due = new List<KeyValuePair<Object, double>>();
            for (int i = s_PendingDestroy.Count - 1; i >= 0; i--)
            {
                if (s_PendingDestroy[i].Value <= Time.s_Time + 1e-6)
                {
                    due.Insert(0, s_PendingDestroy[i]);
                    s_PendingDestroy.RemoveAt(i);
                }
            }
            foreach (KeyValuePair<Object, double> d in due)
            {
                DestroyNow(d.Key);
            }
        }

        // ---- the frame ----

        static void RunStarts()
        {
            MonoBehaviour[] pending = s_StartPending.ToArray();
            s_StartPending.Clear();
            foreach (MonoBehaviour mb in pending)
            {
                if (!mb.m_Started && !mb.m_Destroyed && mb.enabled && mb.m_GameObject.IsLive)
                {
                    mb.m_Started = true;
                    Messages.Send(mb, "Start", null);
                }
            }
        }

        internal static void Broadcast(string message)
        {
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Started && mb.enabled && mb.m_GameObject.IsLive)
                {
                    Messages.Send(mb, message, null);
                }
            }
        }

        /// <summary>OnApplicationPause and OnApplicationQuit reach every awake script.</summary>
        internal static void BroadcastApplication(string message, object arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken)
                {
                    Messages.Send(mb, message, arg);
                }
            }
        }

        internal static void Frame(float step)
        {
            Time.BeginFrame(step);
            Input.BeginFrame();
            AudioSource.AdvanceAll(Time.unscaledDeltaTime);
            RunStarts();
            Broadcast("Update");
            Coroutines.RunFrame();
            Broadcast("LateUpdate");
            // Physics steps once per frame here, after LateUpdate, and no FixedUpdate message is
            // sent; Unity steps physics on a fixed timestep, zero or more times per frame, before
            // Update, calling FixedUpdate on each step.
            Physics.Simulate();
            Camera.RenderAll();
            GUI.BeginFrame();
            // OnGUI goes out once per frame here; Unity calls it at least twice a frame, once for
            // layout and once for repaint, plus once per input event.
            Broadcast("OnGUI");
            Coroutines.RunEndOfFrame();
            // Destroy with no delay takes effect here only after rendering, OnGUI and end-of-frame
            // coroutines; Unity finishes it after the Update loop and before rendering.
            ProcessDestroys();
            SendQuit();
        }

        /// <summary>After Application.Quit, every script gets OnApplicationQuit once.</summary>
        internal static void SendQuit()
        {
            if (s_QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                BroadcastApplication("OnApplicationQuit", null);
            }
        }

        /// <summary>Unloads the scene as Unity does (OnDisable, OnDestroy), then forgets everything.</summary>
        internal static void Reset()
        {
            s_Loading = false;
            foreach (GameObject root in s_Roots.ToArray())
            {
                DestroyNow(root);
            }
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_StartPending.Clear();
            s_PendingDestroy.Clear();
            s_Loading = false;
            s_QuitRequested = false;
            s_QuitSent = false;
            Coroutines.Reset();
        }
    }
}
