// Stand-in for the Unity engine's Animation, AnimationState and AnimationClip: legacy animation that keeps its clips and play state; blank clips have no length, so they play through the next frame (a script waiting for the end sees them play) and then end unless they loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        [System.NonSerialized] List<AnimationState> m_states = new List<AnimationState>();
        AnimationClip m_clip;

        public AnimationClip clip
        {
            get { return m_clip; }
            set
            {
                m_clip = value;
                if (value != null && Find(value.name) == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public WrapMode wrapMode { get; set; }

        public bool playAutomatically { get; set; } = true;

        public bool animatePhysics { get; set; }

        // A clip the object does not hold is a blank one of that name, as art is not shipped.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = Find(name);
                if (s == null && name != null)
                {
                    AnimationClip blank = new AnimationClip();
                    blank.name = name;
                    AddClip(blank, name);
                    s = Find(name);
                }
                return s;
            }
        }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in m_states)
            {
                if (s.name == name)
                {
                    return s;
                }
            }
            return null;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_states)
                {
                    if (s.IsRunning(this))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = Find(newName);
            if (s == null)
            {
                s = new AnimationState();
                s.name = newName;
                m_states.Add(s);
            }
            s.clip = clip;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = Find(name);
            return s == null ? null : s.clip;
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.IsRunning(this);
        }

        public bool Play()
        {
            return Play(m_clip != null ? m_clip.name : (m_states.Count > 0 ? m_states[0].name : null));
        }

        /// <summary>
        /// The mode is ignored and every state stops, while in Unity StopSameLayer stops only that
        /// layer.
        /// </summary>
        public bool Play(PlayMode mode)
        {
            return Play();
        }

        public bool Play(string animation)
        {
            // An unknown name still plays here, as a blank clip, and returns true, while Unity
            // returns false.
            AnimationState s = this[animation];
            if (s == null)
            {
                return false;
            }
            foreach (AnimationState other in m_states)
            {
                other.enabled = false;
            }
            s.enabled = true;
            s.m_startTime = Time.time;
            s.m_startFrame = Time.frameCount;
            return true;
        }

        public bool Play(string animation, PlayMode mode)
        {
            return Play(animation);
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        /// <summary>
        /// fadeLength is ignored and the clip starts at once, where Unity blends over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in m_states)
            {
                s.enabled = false;
            }
        }

        public void Stop(string name)
        {
            AnimationState s = Find(name);
            if (s != null)
            {
                s.enabled = false;
            }
        }

        /// <summary>
        /// This is empty here, while Unity applies the current animation state to the object.
        /// </summary>
        public void Sample()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return m_states.ToArray().GetEnumerator();
        }
    }

    public class AnimationState
    {
        internal float m_startTime;
        internal int m_startFrame;

        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }

        public float length
        {
            get { return clip == null ? 0f : clip.length; }
        }

        public float time
        {
            get { return enabled ? (Time.time - m_startTime) * speed : 0f; }
            set { m_startTime = Time.time - (speed == 0f ? 0f : value / speed); }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 1f; }
            set { time = value * length; }
        }

        internal bool IsRunning(Animation owner)
        {
            if (!enabled)
            {
                return false;
            }
            WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode != WrapMode.Default ? owner.wrapMode : clip != null ? clip.wrapMode : WrapMode.Default;
            return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || time < length || (length == 0f && Time.frameCount <= m_startFrame + 1);
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }
}
