// Stand-in for the Unity engine (UnityEngine): Mecanim Animator with host-declared states, and legacy Animation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int nameHash;
        /// <summary>
        /// Only the bare state name matches here, because the hash is taken from it alone; Unity's
        /// IsName also accepts the layer-qualified path of the state.
        /// </summary>
        public bool IsName(string name) { return Animator.StringToHash(name) == nameHash; }
    }

    public class Animator : Behaviour
    {
        class State
        {
            public string name;
            public float length = 1f;
            public bool trigger, exits = true;
            public readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
        }

        List<State> states = new List<State>();
        List<KeyValuePair<string, State>> boolStates = new List<KeyValuePair<string, State>>();
        Dictionary<string, State> triggerStates = new Dictionary<string, State>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        List<string> triggers = new List<string>();
        State current;
        float time;

        public static int StringToHash(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            uint h = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(name)) h = (h ^ b) * 16777619;
            return (int)h;
        }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        /// <summary>
        /// The layer index is ignored because the stub has a single layer, whereas Unity reads the
        /// state of the layer asked for.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            State s = Current;
            if (s == null) return new AnimatorStateInfo();
            return new AnimatorStateInfo { nameHash = StringToHash(s.name) };
        }

        /// <summary>
        /// Always an empty state with hash 0, whereas Unity reports the target state while a
        /// transition is running.
        /// </summary>
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }

        // Host side: the states of the controller the game's inspector would assign.
        public string CurrentStateName { get { return Current != null ? Current.name : null; } }

        public void DeclareBool(string boolName, string stateName, float length = 1f)
        {
            State s = Find(stateName);
            s.length = length;
            boolStates.Add(new KeyValuePair<string, State>(boolName, s));
        }

        public void DeclareTrigger(string triggerName, string stateName, float length, bool exits = true)
        {
            State s = Find(stateName);
            s.length = length;
            s.trigger = true;
            s.exits = exits;
            triggerStates[triggerName] = s;
        }

        public void DeclareEvent(string stateName, float time, string methodName)
        {
            Find(stateName).events.Add(new KeyValuePair<float, string>(time, methodName));
        }

        State Find(string name)
        {
            State s = states.Find(x => x.name == name);
            if (s == null) states.Add(s = new State { name = name });
            return s;
        }

        State Current
        {
            get
            {
                if (current == null && states.Count > 0) current = states[0];
                return current;
            }
        }

        State Resting()
        {
            foreach (var kv in boolStates) if (GetBool(kv.Key)) return kv.Value;
            return states[0];
        }

        internal static void UpdateAll()
        {
            foreach (var a in Object.FindObjectsOfType<Animator>())
                if (a != null && a.enabled && a.gameObject.activeInHierarchy) a.Advance(Time.deltaTime);
        }

        void Advance(float dt)
        {
            if (Current == null) return;
            foreach (string t in triggers) {
                State s;
                if (triggerStates.TryGetValue(t, out s)) {
                    triggers.Remove(t);
                    Enter(s);
                    return;
                }
            }
            if (current.trigger) {
                Tick(dt, false);
                if (current.exits && time >= current.length) Enter(Resting());
                return;
            }
            State target = Resting();
            if (target != current) Enter(target); else Tick(dt, true);
        }

        /// <summary>
        /// The switch is instant, with no blending, whereas Unity's transitions can take time.
        /// </summary>
        void Enter(State s)
        {
            current = s;
            time = 0f;
            foreach (var e in s.events) if (e.Key <= 0f) Fire(e.Value);
        }

        void Tick(float dt, bool loops)
        {
            State s = current;
            float prev = time;
            time += dt;
            foreach (var e in s.events.ToArray()) {
                if (!loops || s.length <= 0f) {
                    if (prev < e.Key && e.Key <= time) Fire(e.Value);
                    continue;
                }
                for (int k = Math.Max(0, (int)Math.Floor((prev - e.Key) / s.length) + 1); e.Key + k * s.length <= time; k++) Fire(e.Value);
            }
        }

        void Fire(string method) { gameObject.SendMessage(method, null, SendMessageOptions.DontRequireReceiver); }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public AnimationClip clip;
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationClip _clip;
        AnimationState playing;
        float startedAt;
        public WrapMode wrapMode;

        public AnimationClip clip
        {
            get { return _clip; }
            set
            {
                _clip = value;
                if (value != null && !states.Exists(s => s.clip == value)) AddClip(value, value.name);
            }
        }

        // Host side: the clips the game's inspector would list.
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip });
        }

        /// <summary>
        /// Nothing is animated: the stub only records the state and its start time, whereas Unity
        /// samples the clip onto the object every frame.
        /// </summary>
        public bool Play() { return _clip != null && Start(states.Find(s => s.clip == _clip)); }

        bool Start(AnimationState s)
        {
            if (s == null) return false;
            playing = s;
            startedAt = Time.time;
            return true;
        }

        public bool isPlaying
        {
            get
            {
                if (playing == null) return false;
                if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever) return true;
                float speed = Math.Abs(playing.speed);
                return speed == 0f || (Time.time - startedAt) * speed < playing.length;
            }
        }

        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }
}
