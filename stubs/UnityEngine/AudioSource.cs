// Stand-in for the Unity engine's AudioSource and AudioClip: keeps what the code sets and its play state; nothing sounds (each clip played is logged, with its volume where it is not full), and a blank clip of no length ends as soon as it plays unless it loops.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool m_playing;
        float m_startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float dopplerLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public AudioRolloffMode rolloffMode { get; set; }

        public float time
        {
            get { return m_playing ? (Time.time - m_startTime) * pitch : 0f; }
            set { m_startTime = Time.time - (pitch == 0f ? 0f : value / pitch); }
        }

        public bool isPlaying
        {
            get { return m_playing && (loop || time < (clip == null ? 0f : clip.length)); }
        }

        public void Play()
        {
            m_playing = true;
            m_startTime = Time.time;
            if (clip != null)
            {
                Debug.Log("AudioSource: play " + clip.name + (loop ? " (loop)" : "") + (volume < 1f ? " at volume " + volume : ""));
            }
        }

        public void Play(ulong delay)
        {
            Play();
        }

        public void Stop()
        {
            m_playing = false;
        }

        public void Pause()
        {
            m_playing = false;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;

        // A blank clip's samples are silence.
        public bool GetData(float[] data, int offsetSamples)
        {
            System.Array.Clear(data, 0, data.Length);
            return true;
        }
    }

    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2
    }
}
