// Stand-in for the Unity engine's ParticleSystem and ParticleSystemRenderer: a particle effect component (with its renderer) that keeps its settings and play state; nothing is drawn, and a blank effect of no duration ends as soon as it plays.
namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        bool m_playing;
        bool m_paused;
        float m_startTime;

        public float duration { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        public bool enableEmission { get; set; } = true;
        public Color startColor { get; set; } = Color.white;
        public float startLifetime { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public float startDelay { get; set; }
        public float gravityModifier { get; set; }

        public float time
        {
            get { return m_playing ? Time.time - m_startTime : 0f; }
            set { m_startTime = Time.time - value; }
        }

        public bool isPlaying
        {
            get { return m_playing && !m_paused && (loop || time < duration); }
        }

        public bool isPaused
        {
            get { return m_paused; }
        }

        public bool isStopped
        {
            get { return !isPlaying && !m_paused; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            if (!m_paused)
            {
                m_startTime = Time.time;
            }
            m_playing = true;
            m_paused = false;
            ForChildren(withChildren, p => p.Play(false));
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            m_playing = false;
            m_paused = false;
            ForChildren(withChildren, p => p.Stop(false));
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            m_paused = m_playing;
            ForChildren(withChildren, p => p.Pause(false));
        }

        public void Clear()
        {
            Clear(true);
        }

        /// <summary>
        /// Removes nothing here; Unity clears the system's live particles.
        /// </summary>
        public void Clear(bool withChildren)
        {
        }

        /// <summary>
        /// Same as isPlaying here; in Unity it stays true while particles are still alive after
        /// emission stops.
        /// </summary>
        public bool IsAlive()
        {
            return isPlaying;
        }

        void ForChildren(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren || gameObject == null)
            {
                return;
            }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (p != this)
                {
                    action(p);
                }
            }
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
