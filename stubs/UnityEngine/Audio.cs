// Stand-in for the Unity engine (UnityEngine): audio clips, sources and the listener's volume.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public AudioClip lastOneShot;
        bool playing;
        float startedAt;

        bool Audible { get { return enabled && gameObject.activeInHierarchy; } }

        public bool isPlaying { get { return playing && Audible && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length); } }

        public override bool enabled
        {
            get { return base.enabled; }
            set { base.enabled = value; if (!value) Stop(); }
        }

        /// <summary>
        /// No sound is made: the stub only records the start time, and isPlaying is worked out from
        /// the clip's length on the real-time clock, whereas Unity mixes the clip at its volume.
        /// </summary>
        public void Play()
        {
            if (!Audible) return;
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (Audible) lastOneShot = clip;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        internal static void ResetForHost() { volume = 1f; }
    }
}
