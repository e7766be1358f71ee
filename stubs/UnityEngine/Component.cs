// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        /// <summary>
        /// T is constrained to Component here, so interface types cannot be requested; Unity's
        /// generic GetComponent, GetComponentInChildren and GetComponentsInChildren have no such
        /// constraint.
        /// </summary>
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
        /// <summary>
        /// Only the name-and-value overload of SendMessageUpwards exists in this stub, unlike
        /// Unity, which also accepts a name alone and a SendMessageOptions argument.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value) { go.SendMessageUpwards(methodName, value); }

        public AudioSource audio { get { return go.audio; } }
        public Animation animation { get { return go.animation; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public Collider collider { get { return go.collider; } }
        public Renderer renderer { get { return go.renderer; } }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public virtual bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && !destroyed && go.activeInHierarchy)
                {
                    Messenger.Invoke(mb, value ? "OnEnable" : "OnDisable", null);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }
    }
}
