// The stand-in's host API: Unity's player loop, driven by the host (example/, tests) one frame at a time.
// A frame: time steps by PlayerLoop.frameDeltaTime; pending scene loads; FixedUpdate; Start; Update; Invoke;
// coroutines; LateUpdate; delayed Destroy; WaitForEndOfFrame coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        // Seconds of game time one frame takes (unscaled).
        public static float frameDeltaTime = 1f / 60f;

        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<Component> s_Behaviours = new List<Component>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, string method, float time)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> s_FrameActions = new List<Action>();

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        // Runs frames until the given game time (seconds) has passed.
        public static void RunFor(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-5f)
            {
                RunFrame();
            }
        }

        // Runs frames until the condition holds; false if it still does not hold after maxFrames.
        public static bool RunUntil(Func<bool> condition, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                RunFrame();
            }
            return condition();
        }

        public static void RunFrame()
        {
            Time.Step(frameDeltaTime);
            SceneManagement.SceneManager.ProcessPending();
            foreach (Action a in s_FrameActions.ToArray())
            {
                a();
            }
            // FixedUpdate runs here before Start, and CallAll only checks that OnEnable has run,
            // so a component can get FixedUpdate before its Start; in Unity a script's Start
            // always comes before its first FixedUpdate.
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                CallAll("FixedUpdate");
            }
            Component[] active = ActiveBehaviours();
            foreach (Component c in active)
            {
                if (!c.m_Started && c.m_OnEnableCalled && !c.m_Destroyed)
                {
                    c.m_Started = true;
                    Messages.Call(c, "Start");
                }
            }
            foreach (Component c in active)
            {
                if (c.m_Started && c.m_OnEnableCalled && !c.m_Destroyed)
                {
                    Messages.Call(c, "Update");
                }
            }
            RunInvokes();
            ResumeCoroutines(c => !(c.m_Wait is WaitForEndOfFrame));
            foreach (Component c in ActiveBehaviours())
            {
                if (c.m_Started && c.m_OnEnableCalled && !c.m_Destroyed)
                {
                    Messages.Call(c, "LateUpdate");
                }
            }
            ResumeCoroutines(c => c.m_Wait is WaitForEndOfFrame);
            RunDestroys();
            Input.EndFrame();
        }

        // Stand-ins that advance with the frame (tweens, animations, web requests) register here.
        internal static void AddFrameAction(Action action)
        {
            s_FrameActions.Add(action);
        }

        internal static void RemoveFrameAction(Action action)
        {
            s_FrameActions.Remove(action);
        }

        // Back to a fresh start: every object destroyed, time and frame count zeroed, scenes and prefs forgotten.
        public static void Reset()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (go && go.transform.m_Parent == null)
                {
                    go.DestroyNow();
                }
            }
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Destroys.Clear();
            s_Invokes.Clear();
            Time.Reset();
            SceneManagement.SceneManager.Reset();
        }

        static Component[] ActiveBehaviours()
        {
            s_Behaviours.RemoveAll(c => c.m_Destroyed);
            return s_Behaviours.Where(c => c.m_OnEnableCalled).ToArray();
        }

        // The host tells the game it went to the background (true) or came back (false).
        public static void SendApplicationPause(bool paused)
        {
            CallAll("OnApplicationPause", paused);
        }

        public static void SendApplicationFocus(bool focused)
        {
            CallAll("OnApplicationFocus", focused);
        }

        internal static void CallAll(string message, object arg = null)
        {
            foreach (Component c in ActiveBehaviours())
            {
                if (c.m_OnEnableCalled && !c.m_Destroyed)
                {
                    Messages.Call(c, message, arg);
                }
            }
        }

        internal static void Register(Component c)
        {
            if (!Messages.Has(c, "Start") && !Messages.Has(c, "Update") && !Messages.Has(c, "LateUpdate") && !Messages.Has(c, "FixedUpdate")
                && !Messages.Has(c, "OnApplicationPause") && !Messages.Has(c, "OnApplicationFocus") && !Messages.Has(c, "OnApplicationQuit"))
            {
                return;
            }
            if (!c.m_Registered)
            {
                c.m_Registered = true;
                s_Behaviours.Add(c);
            }
        }

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            foreach (var pair in s_Destroys.ToArray())
            {
                if (pair.Value <= Time.time)
                {
                    s_Destroys.Remove(pair);
                    if (pair.Key)
                    {
                        pair.Key.DestroyNow();
                    }
                }
            }
        }

        #endregion

        #region Invoke

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            s_Invokes.Add((target, method, Time.time + delay));
        }

        internal static void CancelInvokes(Component target)
        {
            s_Invokes.RemoveAll(e => e.target == (object)target);
        }

        static void RunInvokes()
        {
            foreach (var e in s_Invokes.OrderBy(i => i.time).ToArray())
            {
                if (e.time <= Time.time && s_Invokes.Remove(e) && e.target && !Messages.Call(e.target, e.method))
                {
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                }
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner == (object)owner && match(c))
                {
                    c.Stop();
                }
            }
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner == (object)owner)
                {
                    c.Stop();
                }
            }
        }

        internal static void Finished(Coroutine c)
        {
            s_Coroutines.Remove(c);
        }

        static void ResumeCoroutines(Func<Coroutine, bool> phase)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.m_Done && phase(c) && (c.m_Wait is WaitForEndOfFrame || c.m_LastStepFrame != Time.frameCount) && c.Ready())
                {
                    c.Step();
                }
            }
        }

        #endregion
    }
}
