// Stand-in for the engine's player loop: Host is the frame driver the host program (the example, the tests) calls,
// and World keeps the running objects and runs their lifecycle, invokes, coroutines, destroys and scene loads as the
// engine does. Time and Input are the engine's frame clock and input state, which the host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        // Exceptions thrown by game code during a frame; Step raises them after the frame unless told not to,
        // where the engine would only log them.
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool RaiseErrors = true;

        // What the stand-ins were asked to do (quit, open a URL, show a leaderboard, play a sound...).
        public static readonly List<string> Calls = new List<string>();

        // Clears the world as a fresh start of the program would: every object goes (with its OnDisable and
        // OnDestroy), registered resources, loaded assets, tweens, time and input are reset. Saved data
        // (PlayerPrefs file, persistentDataPath) stays, so Reset is also a restart.
        public static void Reset()
        {
            bool raise = RaiseErrors;
            RaiseErrors = false;
            foreach (Transform root in World.roots.ToArray()) World.DestroyNow(root.gameObject);
            RaiseErrors = raise;
            World.Clear();
            Resources.Clear();
            SceneManager.Clear();
            PlayerPrefs.Clear();
            DG.Tweening.DOTween.Clear();
            Stand.Clear();
            Time.Reset();
            Input.Reset();
            // Random always gets the same seed, so each reset replays the same sequence, unlike a
            // real start of the engine, which seeds it differently each time.
            Random.InitState(0);
            Errors.Clear();
            Calls.Clear();
        }

        // Runs one frame of dt seconds (scaled by Time.timeScale).
        public static void Step(float dt = 1f / 60f)
        {
            int before = Errors.Count;
            Time.Advance(dt);
            Input.BeginFrame();
            World.RunStarts();
            // Only Update is sent each frame; Step runs no FixedUpdate or LateUpdate pass, which
            // the engine's loop would call.
            World.RunUpdates();
            World.RunInvokes();
            Coroutines.Run(false);
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            Coroutines.Run(true);
            World.RunDestroys();
            SceneManager.ApplyPending();
            Input.EndFrame();
            if (RaiseErrors && Errors.Count > before)
            {
                Exception e = Errors[before];
                throw new InvalidOperationException("Game code threw during frame " + Time.frameCount + ": " + e.Message, e);
            }
        }

        // Runs frames of dt until the given seconds of game time have passed.
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            float end = Time.time + seconds - 1e-4f;
            do { Step(dt); } while (Time.time < end);
        }

        public static void Frames(int count, float dt = 1f / 60f)
        {
            for (int i = 0; i < count; i++) Step(dt);
        }

        // A prefab or asset the game loads with Resources.Load(path). A GameObject becomes a prefab asset: it
        // leaves the scene and its components never run; Instantiate makes live copies.
        public static T Register<T>(string path, T asset) where T : Object
        {
            if (asset is GameObject go) MakeAsset(go);
            Resources.registered[path] = asset;
            return asset;
        }

        // A new prefab root: objects built under it are assets and never wake.
        public static GameObject NewPrefab(string name, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            MakeAsset(go);
            return go;
        }

        static void MakeAsset(GameObject go)
        {
            go.asset = true;
            go.transform.SetParent(null);
            World.roots.Remove(go.transform);
        }

        // A tap on a button as the event system delivers it: only to an active, enabled button.
        public static void Click(UI.Button button)
        {
            if (button && button.isActiveAndEnabled && button.interactable) button.onClick.Invoke();
        }

        public static void SetMouse(Vector3 screenPosition, bool held)
        {
            Input.pendingPosition = screenPosition;
            Input.pendingHeld = held;
        }

        public static void PressKey(KeyCode key) { Input.pendingKeys.Add(key); }

        // The application losing or regaining focus (OnApplicationPause on every behaviour).
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in World.behaviours.ToArray())
            {
                if (World.IsLive(mb)) World.Call(mb, "OnApplicationPause", paused);
            }
        }

        public static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            // The frame time is not capped, so a large dt passes through whole, where Unity limits
            // deltaTime by Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        DoubleQuote = 34
    }

    public static class Input
    {
        internal static Vector3 pendingPosition;
        internal static bool pendingHeld;
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool held, down;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 is modelled; any other button always reads as not pressed, unlike Unity,
        /// which reports each mouse button.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        internal static void BeginFrame()
        {
            mousePosition = pendingPosition;
            down = pendingHeld && !held;
            held = pendingHeld;
            keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
        }

        internal static void Reset()
        {
            pendingPosition = Vector3.zero;
            pendingHeld = held = down = false;
            pendingKeys.Clear();
            keysDown.Clear();
            mousePosition = Vector3.zero;
        }
    }

    internal static class World
    {
        internal class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public int frame;
        }

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static int nextOrder;

        internal static void Clear()
        {
            roots.Clear();
            behaviours.Clear();
            invokes.Clear();
            destroys.Clear();
            Coroutines.Clear();
        }

        internal static bool IsLive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.m_GameObject.Live && mb.m_GameObject.activeInHierarchy;
        }

        internal static void Call(MonoBehaviour mb, string method, object arg = null)
        {
            try
            {
                Messages.Send(mb, method, arg);
            }
            catch (Exception e)
            {
                Host.Errors.Add(e);
                Debug.LogError(mb.GetType().Name + "." + method + ": " + e);
            }
        }

        // A component joined an object: a behaviour of a live, active object wakes at once.
        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.order = nextOrder++;
                behaviours.Add(mb);
                Wake(mb);
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !IsLive(mb)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            RefreshEnabled(mb);
        }

        internal static void RefreshEnabled(MonoBehaviour mb)
        {
            bool on = !mb.destroyed && mb.awoken && mb.enabled && IsLive(mb);
            if (on == mb.enabledState) return;
            mb.enabledState = on;
            Call(mb, on ? "OnEnable" : "OnDisable");
        }

        // After SetActive or a parent change: wakes, enables or disables every behaviour below t.
        internal static void RefreshActivation(Transform t)
        {
            foreach (MonoBehaviour mb in Below(t))
            {
                if (IsLive(mb)) Wake(mb);
                else
                {
                    RefreshEnabled(mb);
                    Coroutines.StopAll(mb);
                }
            }
        }

        static List<MonoBehaviour> Below(Transform t)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Gather(t, list);
            return list;
        }

        static void Gather(Transform t, List<MonoBehaviour> list)
        {
            foreach (Component c in t.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb) list.Add(mb);
            }
            foreach (Transform child in t.m_Children.ToArray()) Gather(child, list);
        }

        internal static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                List<MonoBehaviour> pending = behaviours.Where(b => !b.started && b.enabledState && IsLive(b)).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.started || !mb.enabledState || !IsLive(mb)) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        internal static void RunUpdates()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.enabledState && IsLive(mb) && Messages.Find(mb.GetType(), "Update") != null) Call(mb, "Update");
            }
        }

        internal static void RunInvokes()
        {
            foreach (PendingInvoke inv in invokes.ToArray())
            {
                if (inv.due > Time.time + 1e-5f || inv.frame >= Time.frameCount) continue;
                invokes.Remove(inv);
                if (!inv.target.destroyed) Call(inv.target, inv.method);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add((obj, Time.time + t));
        }

        internal static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.due > Time.time + 1e-5f) continue;
                destroys.Remove(d);
                if (d.obj is GameObject go) DestroyNow(go);
                else if (d.obj is Component c) DestroyComponent(c);
                else if (!Object.IsNull(d.obj)) d.obj.destroyed = true;
            }
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            List<MonoBehaviour> list = Below(go.transform);
            foreach (MonoBehaviour mb in list)
            {
                if (mb.enabledState)
                {
                    mb.enabledState = false;
                    Call(mb, "OnDisable");
                }
            }
            foreach (MonoBehaviour mb in list)
            {
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            go.transform.DetachForDestroy();
            MarkDestroyed(go.transform);
        }

        static void MarkDestroyed(Transform t)
        {
            foreach (Transform child in t.m_Children.ToArray()) MarkDestroyed(child);
            GameObject go = t.gameObject;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) Forget(mb);
            }
            go.destroyed = true;
            roots.Remove(t);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledState)
                {
                    mb.enabledState = false;
                    Call(mb, "OnDisable");
                }
                if (mb.awoken) Call(mb, "OnDestroy");
                Forget(mb);
            }
            c.destroyed = true;
            c.m_GameObject.components.Remove(c);
        }

        static void Forget(MonoBehaviour mb)
        {
            behaviours.Remove(mb);
            invokes.RemoveAll(i => i.target == mb);
            Coroutines.StopAll(mb);
        }

        internal static void UnloadScene()
        {
            foreach (Transform root in roots.ToArray())
            {
                if (!root.gameObject.keep) DestroyNow(root.gameObject);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always reports done, so a scene load counts as finished at once, and a coroutine that
        /// yields one resumes on the next frame rather than when loading ends.
        /// </summary>
        public bool isDone { get { return true; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool stopped, done;
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() { running.Clear(); }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine c in running.Where(c => c.owner == mb)) c.stopped = true;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine until it waits on something or ends.
        static void Advance(Coroutine co)
        {
            while (!co.stopped && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Host.Errors.Add(e);
                    Debug.LogError("Coroutine of " + co.owner.GetType().Name + ": " + e);
                    co.stopped = true;
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = yielded;
                co.yieldFrame = Time.frameCount;
                if (yielded is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
            running.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object yielded = co.waitFor;
            if (yielded is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.yieldFrame >= Time.frameCount) return false;
            if (yielded is WaitForSeconds) return Time.time + 1e-5f >= co.resumeAt;
            if (yielded is Coroutine other) return other.done || other.stopped;
            return true;
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.stopped || co.owner.destroyed || !World.IsLive(co.owner))
                {
                    running.Remove(co);
                    continue;
                }
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }
    }
}
