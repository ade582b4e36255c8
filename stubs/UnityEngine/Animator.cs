// Stand-in for the Unity engine's Animator: keeps the parameters the code sets and hands them back, and plays its controller's states where the prefab's data gives them
// (PrefabData.cs: the Animator's "states", the first the default one): each state's clip ends (a blank clip the frame after the state is entered, else after its length,
// at the Animator's speed) and sends its animation events, by name, in order, to the scripts on the Animator's object (as SendMessage does); then the state's first
// transition whose conditions hold (each parameter at the value given; a trigger true when set, and used up by the transition) goes to its state. A placeholder
// animator's events go to its owner's scripts too (the animator sat on the owner's object).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal class State
        {
            public string name;
            public float length;
            public string[] events = new string[0];
            public Transition[] transitions = new Transition[0];
        }

        internal class Transition
        {
            public string to;
            public Dictionary<string, object> when = new Dictionary<string, object>();
        }

        [System.NonSerialized] Dictionary<string, object> m_parameters = new Dictionary<string, object>();
        [System.NonSerialized] HashSet<string> m_triggers = new HashSet<string>();
        [System.NonSerialized] State m_state;
        [System.NonSerialized] float m_time;
        [System.NonSerialized] bool m_ended;
        internal State[] states;

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        T Get<T>(string name)
        {
            object v;
            return m_parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T);
        }

        public void SetBool(string name, bool value) { m_parameters[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name) || m_triggers.Contains(name); }
        public void SetInteger(string name, int value) { m_parameters[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetFloat(string name, float value) { m_parameters[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetTrigger(string name) { m_triggers.Add(name); }
        public void ResetTrigger(string name) { m_triggers.Remove(name); }

        public void Play(string stateName)
        {
        }

        public void Play(string stateName, int layer)
        {
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
        }

        // The engine's animation update, once a frame while the Animator is live (Engine.Step).
        internal void Advance(float deltaTime)
        {
            if (states == null || states.Length == 0)
            {
                return;
            }
            if (m_state == null)
            {
                Enter(states[0]);
                return;
            }
            m_time += deltaTime * speed;
            if (!m_ended && m_time >= m_state.length)
            {
                m_ended = true;
                State playing = m_state;
                foreach (string e in m_state.events)
                {
                    gameObject.SendMessage(e, null, SendMessageOptions.DontRequireReceiver);
                    // A placeholder animator stands for the one on its owner's object (the object whose field it fills): its events go to the owner's scripts too.
                    Transform holder = gameObject.m_placeholder ? transform.parent : null;
                    if (holder != null && holder.parent != null)
                    {
                        holder.parent.gameObject.SendMessage(e, null, SendMessageOptions.DontRequireReceiver);
                    }
                    if (m_destroyed || m_state != playing)
                    {
                        return;
                    }
                }
            }
            if (!m_ended)
            {
                return;
            }
            foreach (Transition t in m_state.transitions)
            {
                if (Holds(t))
                {
                    foreach (string name in t.when.Keys)
                    {
                        m_triggers.Remove(name);
                    }
                    Enter(System.Array.Find(states, s => s.name == t.to));
                    return;
                }
            }
        }

        bool Holds(Transition t)
        {
            foreach (KeyValuePair<string, object> c in t.when)
            {
                object v;
                m_parameters.TryGetValue(c.Key, out v);
                if (c.Value is bool ? (m_triggers.Contains(c.Key) || (v is bool && (bool)v)) != (bool)c.Value : v == null || System.Convert.ToDouble(v) != System.Convert.ToDouble(c.Value))
                {
                    return false;
                }
            }
            return true;
        }

        void Enter(State state)
        {
            m_state = state;
            m_time = 0f;
            m_ended = false;
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }
}
