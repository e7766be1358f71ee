// Stand-in for the Unity engine (UnityEngine): the player loop, scene loading and destruction, and the few
// host-side calls the console host and the tests use (register scenes, step frames, feed input, reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static int pendingLevel = -1;
        static float fixedAccumulator;

        /// <summary>Every error the engine logged (exceptions in callbacks, missing receivers).</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested { get; internal set; }
        public static IEnumerable<GameObject> AllObjects { get { return objects.Where(g => !g.destroyed).ToList(); } }

        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        public static void LoadScene(int index) { pendingLevel = index; LoadPending(); }

        public static void Run(float seconds)
        {
            // Every due fixed step runs in this loop with no cap, so a long delta runs them all,
            // unlike Unity, whose maximum allowed timestep limits how many fixed updates one frame
            // can run.
            for (int i = 0; i < Math.Round(seconds * 60f) && !QuitRequested; i++) Step(1f / 60f);
        }

        public static void Step(float delta)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = delta;
            Time.realtimeSinceStartup += delta;
            Input.BeginFrame();
            RunStarts();
            fixedAccumulator += delta * Time.timeScale;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Time.fixedTime += Time.fixedDeltaTime;
                Call("FixedUpdate");
                Physics.Step();
                Time.inFixedStep = false;
                RunStarts();
            }
            Time.frameDeltaTime = delta * Time.timeScale;
            Time.time += Time.frameDeltaTime;
            Call("Update");
            Animator.UpdateAll();
            RunRoutines(false);
            Call("LateUpdate");
            RunRoutines(true);
            foreach (var pair in destroyQueue.ToList())
            {
                if (pair.Value > Time.time) continue;
                destroyQueue.Remove(pair);
                DestroyNow(pair.Key);
            }
            LoadPending();
        }

        public static void PressKey(KeyCode key) { Input.pressed.Add(key); }
        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
        public static void SetPrefsFile(string path) { PlayerPrefs.Load(path); }

        /// <summary>Sends OnApplicationQuit to every active object, as the player does when it closes.</summary>
        public static void Shutdown()
        {
            foreach (GameObject g in AllObjects) g.Deliver("OnApplicationQuit", null);
        }

        /// <summary>Destroys every object and clears the engine's state (time, input, physics, social platform, prefs).</summary>
        public static void Reset()
        {
            building = false;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear();
            pendingStart.Clear();
            routines.Clear();
            destroyQueue.Clear();
            Errors.Clear();
            pendingLevel = -1;
            fixedAccumulator = 0f;
            QuitRequested = false;
            Application.loadedLevel = 0;
            Time.ResetForHost();
            Input.pressed.Clear();
            Input.axes.Clear();
            Physics.ResetForHost();
            AudioListener.ResetForHost();
            Social.ResetForHost();
            PlayerPrefs.Load(null);
        }

        internal static void RequestLevel(int index) { pendingLevel = index; }

        static void LoadPending()
        {
            if (pendingLevel < 0) return;
            int level = pendingLevel;
            pendingLevel = -1;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keepOnLoad && !g.destroyed).ToList()) DestroyNow(g);
            Application.loadedLevel = level;
            int first = objects.Count;
            building = true;
            try
            {
                scenes[level]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject g in objects.Skip(first).ToList())
            {
                if (g.activeInHierarchy && !g.destroyed) Activate(g);
            }
        }

        static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour mb in pendingStart.ToList())
                {
                    if (mb.destroyed) { pendingStart.Remove(mb); continue; }
                    if (!mb.enabledField || !mb.gameObject.activeInHierarchy) continue;
                    pendingStart.Remove(mb);
                    mb.started = true;
                    Messenger.Invoke(mb, "Start", null);
                    again = true;
                }
            }
        }

        static void Call(string method)
        {
            var targets = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(mb => mb.started && Messenger.Has(mb.GetType(), method)).ToList();
            foreach (MonoBehaviour mb in targets)
            {
                if (!mb.destroyed && mb.enabledField && mb.gameObject.activeInHierarchy) Messenger.Invoke(mb, method, null);
            }
        }

        internal static void Awaken(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                pendingStart.Add(mb);
                Messenger.Invoke(mb, "Awake", null);
            }
            if (mb.enabledField && !mb.destroyed && mb.gameObject.activeInHierarchy) Messenger.Invoke(mb, "OnEnable", null);
        }

        static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToList())
            {
                if (!g.activeInHierarchy) return;
                Awaken(c);
            }
        }

        /// <summary>Runs Awake/OnEnable or OnDisable on an object and the children whose active state it changed.</summary>
        internal static void ActiveChanged(GameObject root, bool nowActive)
        {
            if (building) return;
            foreach (GameObject g in Subtree(root).ToList())
            {
                if (nowActive)
                {
                    if (g.activeInHierarchy) Activate(g);
                    continue;
                }
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    StopCoroutines(mb);
                    if (mb.awoken && mb.enabledField) Messenger.Invoke(mb, "OnDisable", null);
                }
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform child in g.transform.children.ToList())
            {
                if (!child.gameObject.activeSelf) continue;
                foreach (GameObject d in Subtree(child.gameObject)) yield return d;
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            // Destroying a Transform matches none of the branches below and does nothing in this
            // stub, while Unity refuses it and logs an error.
            if (go != null)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false);
                foreach (GameObject g in go.SelfAndDescendants(true).ToList())
                {
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    {
                        if (mb.awoken) Messenger.Invoke(mb, "OnDestroy", null);
                    }
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.SetParent(null, false);
            }
            else if (component != null && !(component is Transform))
            {
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb != null && mb.awoken)
                {
                    StopCoroutines(mb);
                    if (mb.enabledField && mb.gameObject.activeInHierarchy) Messenger.Invoke(mb, "OnDisable", null);
                    Messenger.Invoke(mb, "OnDestroy", null);
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else if (component == null)
            {
                obj.destroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Advance(co);
            if (!co.done) routines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in routines.Where(r => r.owner == (object)owner).ToList())
            {
                co.done = true;
                routines.Remove(co);
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToList())
            {
                if (co.done || co.atEndOfFrame != endOfFrame || co.resumeTime > Time.time) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; }
                else Advance(co);
                if (co.done) routines.Remove(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.atEndOfFrame = false;
            co.waitFor = null;
            co.resumeTime = 0f;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + " in coroutine of " + co.owner.GetType().Name + ": " + e);
                co.done = true;
                return;
            }
            object current = co.routine.Current;
            if (current is WaitForSeconds) co.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
            else if (current is WaitForEndOfFrame) co.atEndOfFrame = true;
            else if (current is Coroutine) co.waitFor = (Coroutine)current;
        }
    }
}
