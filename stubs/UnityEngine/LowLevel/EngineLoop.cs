// Stand-in for Unity's native player loop, which the player program drives: the scene's objects in order, the script
// messages (Awake/OnEnable on activation, Start before the first Update, FixedUpdate, Update, LateUpdate, OnDisable,
// OnDestroy), coroutines, and destruction at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.LowLevel
{
    /// <summary>
    /// Advances only when the player calls Frame, in Unity's order of Start, fixed steps, Update
    /// and its coroutines, LateUpdate, end-of-frame coroutines and due destructions; nothing
    /// renders before the end-of-frame coroutines resume.
    /// </summary>
    public static class EngineLoop
    {
        private const int MaxFixedSteps = 8;

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Component> s_EngineComponents = new List<Component>();
        private static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly List<Action> s_NextFrame = new List<Action>();
        private static float s_FixedAccumulator;

        private enum Phase { Fixed, Update, EndOfFrame }

        /// <summary>Set once Application.Quit has run: the player stops.</summary>
        public static bool QuitRequested { get; internal set; }

        public static int ExitCode { get; internal set; }

        /// <summary>Whether Debug's log lines are printed to the standard error stream.</summary>
        public static bool PrintLogs { get; set; } = true;

        /// <summary>The scene's objects (not assets), in creation order.</summary>
        public static IEnumerable<GameObject> AllGameObjects() => s_Objects.Where(go => !go.m_Destroyed).ToArray();

        /// <summary>The scene's top-level objects, in sibling order.</summary>
        public static GameObject[] RootGameObjects() => s_Objects.Where(go => !go.m_Destroyed && go.transform.m_Parent == null).ToArray();

        internal static IEnumerable<ScriptableObject> AllScriptableObjects() => s_ScriptableObjects.Where(so => !so.m_Destroyed).ToArray();

        internal static void Register(GameObject go) => s_Objects.Add(go);

        internal static void Register(ScriptableObject so) => s_ScriptableObjects.Add(so);

        internal static void Track(MonoBehaviour mb) => s_Behaviours.Add(mb);

        internal static void TrackEngine(Component component) => s_EngineComponents.Add(component);

        internal static int RootIndex(GameObject go) => Array.IndexOf(RootGameObjects(), go);

        internal static void SetRootIndex(GameObject go, int index)
        {
            var roots = RootGameObjects().Where(r => r != go).ToList();
            s_Objects.Remove(go);
            if (index >= roots.Count) s_Objects.Add(go);
            else s_Objects.Insert(s_Objects.IndexOf(roots[Math.Max(0, index)]), go);
        }

        internal static void Reparented(GameObject go)
        {
            var parent = go.transform.m_Parent;
            if (parent != null && parent.m_GameObject.m_IsAsset && !go.m_IsAsset)
                foreach (var t in Subtree(go.transform))
                {
                    t.m_GameObject.m_IsAsset = true;
                    s_Objects.Remove(t.m_GameObject);
                }
            Refresh(go);
        }

        private static List<Transform> Subtree(Transform root)
        {
            var result = new List<Transform>();
            void Walk(Transform t)
            {
                result.Add(t);
                foreach (var child in t.m_Children.ToArray()) Walk(child);
            }
            Walk(root);
            return result;
        }

        /// <summary>Sends Awake/OnEnable/OnDisable to the scripts under <paramref name="go"/> whose state changed.</summary>
        public static void Refresh(GameObject go)
        {
            foreach (var t in Subtree(go.transform))
                foreach (var mb in t.m_GameObject.m_Components.OfType<MonoBehaviour>().ToArray())
                    UpdateState(mb);
        }

        internal static void UpdateState(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            var go = mb.m_GameObject;
            if (go.activeInHierarchy && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.Send(mb, "Awake");
                if (mb.m_Destroyed) return;
            }
            var shouldBeEnabled = mb.m_Awoken && go.activeInHierarchy && mb.enabled;
            if (shouldBeEnabled && !mb.m_OnEnableSent)
            {
                mb.m_OnEnableSent = true;
                Messages.Send(mb, "OnEnable");
            }
            else if (!shouldBeEnabled && mb.m_OnEnableSent)
            {
                mb.m_OnEnableSent = false;
                Messages.Send(mb, "OnDisable");
            }
            if (!go.activeInHierarchy)
                foreach (var co in mb.m_Coroutines.ToArray()) StopCoroutine(co);
        }

        /// <summary>Runs one frame of <paramref name="deltaTime"/> seconds.</summary>
        public static void Frame(float deltaTime)
        {
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = Math.Min(deltaTime, Time.maximumDeltaTime) * Time.timeScale;
            Time.smoothDeltaTime = Time.frameCount == 0 ? Time.deltaTime : Mathf.Lerp(Time.smoothDeltaTime, Time.deltaTime, 0.2f);
            Time.time += Time.deltaTime;
            Time.unscaledTime += deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.frameCount++;

            var operations = s_NextFrame.ToArray();
            s_NextFrame.Clear();
            foreach (var operation in operations) operation();

            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started || !mb.m_OnEnableSent || mb.m_Destroyed) continue;
                mb.m_Started = true;
                if (Messages.Send(mb, "Start") is IEnumerator routine && mb.m_GameObject.activeInHierarchy) StartCoroutine(mb, routine);
            }

            s_FixedAccumulator += Time.deltaTime;
            for (var steps = 0; s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && steps < MaxFixedSteps; steps++)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.fixedUnscaledTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    Broadcast("FixedUpdate");
                    StepCoroutines(Phase.Fixed);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }
            // Once the cap of eight fixed steps is hit, the whole remaining backlog is dropped, so
            // fixedTime can fall behind time; Unity caps catch-up only through maximumDeltaTime
            // and keeps the remainder.
            if (s_FixedAccumulator > Time.fixedDeltaTime) s_FixedAccumulator = 0f;

            Broadcast("Update");
            StepCoroutines(Phase.Update);
            foreach (var c in s_EngineComponents.ToArray())
            {
                if (c.m_Destroyed)
                {
                    s_EngineComponents.Remove(c);
                    continue;
                }
                if (c.m_GameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) ((IEngineUpdate)c).EngineUpdate(Time.deltaTime);
            }
            Broadcast("LateUpdate");
            StepCoroutines(Phase.EndOfFrame);
            DestroyPending();
        }

        private static void Broadcast(string message)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_Started && mb.m_OnEnableSent && !mb.m_Destroyed) Messages.Send(mb, message);
        }

        /// <summary>Runs an immediate-mode GUI pass: OnGUI to every live script, the drawn controls in GUI.drawn.</summary>
        public static void Gui()
        {
            // Each pass broadcasts OnGUI once, with no Layout or Repaint phase, while Unity calls
            // OnGUI several times a frame, once per GUI event.
            GUI.BeginPass();
            Broadcast("OnGUI");
        }

        /// <summary>Sends OnApplicationQuit to every live script.</summary>
        public static void Quit() => SendToAll("OnApplicationQuit", null);

        /// <summary>Sends OnApplicationPause(paused) to every live script.</summary>
        public static void Pause(bool paused) => SendToAll("OnApplicationPause", paused);

        /// <summary>Sends OnApplicationFocus(focused) to every live script.</summary>
        public static void Focus(bool focused) => SendToAll("OnApplicationFocus", focused);

        private static void SendToAll(string message, object argument)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_Awoken && !mb.m_Destroyed) Messages.Invoke(mb, message, argument, true, out _);
        }

        /// <summary>Destroys the scene's objects that were not marked DontDestroyOnLoad (a scene change).</summary>
        public static void UnloadScene()
        {
            foreach (var root in RootGameObjects())
                if (!root.m_DontDestroyOnLoad) DestroyNow(root);
            Time.timeSinceLevelLoad = 0f;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            owner.m_Coroutines.Add(co);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
            s_Coroutines.Remove(co);
        }

        private static void StepCoroutines(Phase phase)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (!co.m_Done && Ready(co, phase)) Step(co);
        }

        private static bool Ready(Coroutine co, Phase phase)
        {
            switch (co.m_Waiting)
            {
                case WaitForEndOfFrame _:
                    return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _:
                    return phase == Phase.Fixed;
            }
            if (phase != Phase.Update || co.m_LastFrame == Time.frameCount) return false;
            switch (co.m_Waiting)
            {
                case WaitForSeconds _:
                    return Time.time >= co.m_ResumeTime;
                case Coroutine other:
                    return other.m_Done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        private static void Step(Coroutine co)
        {
            co.m_LastFrame = Time.frameCount;
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    StopCoroutine(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        StopCoroutine(co);
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Waiting = current;
                if (current is WaitForSeconds wait) co.m_ResumeTime = Time.time + wait.m_Seconds;
                return;
            }
        }

        /// <summary>Runs <paramref name="operation"/> at the start of the next frame (an engine operation finishing).</summary>
        internal static void NextFrame(Action operation) => s_NextFrame.Add(operation);

        internal static void ScheduleDestroy(Object obj, float delay)
            => s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));

        private static void DestroyPending()
        {
            foreach (var pending in s_PendingDestroy.ToArray())
            {
                if (pending.Value > Time.time) continue;
                s_PendingDestroy.Remove(pending);
                DestroyNow(pending.Key);
            }
        }

        /// <summary>Destroys an object now: OnDisable and OnDestroy to its scripts, then it compares equal to null.</summary>
        public static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.m_GameObject.m_Components.Remove(c);
                    break;
                case ScriptableObject so:
                    Messages.Send(so, "OnDisable");
                    Messages.Send(so, "OnDestroy");
                    so.m_Destroyed = true;
                    s_ScriptableObjects.Remove(so);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            var all = Subtree(go.transform);
            foreach (var t in all)
                foreach (var mb in t.m_GameObject.m_Components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.m_OnEnableSent)
                    {
                        mb.m_OnEnableSent = false;
                        Messages.Send(mb, "OnDisable");
                    }
                    foreach (var co in mb.m_Coroutines.ToArray()) StopCoroutine(co);
                }
            foreach (var t in all)
            {
                foreach (var c in t.m_GameObject.m_Components.ToArray()) DestroyComponent(c);
                t.m_GameObject.m_Destroyed = true;
                s_Objects.Remove(t.m_GameObject);
            }
            go.transform.m_Parent?.m_Children.Remove(go.transform);
            go.transform.m_Parent = null;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.m_OnEnableSent)
                {
                    mb.m_OnEnableSent = false;
                    Messages.Send(mb, "OnDisable");
                }
                foreach (var co in mb.m_Coroutines.ToArray()) StopCoroutine(co);
                if (mb.m_Awoken) Messages.Send(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }
    }
}
