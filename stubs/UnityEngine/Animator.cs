// Stand-in for the Unity engine's Animator: keeps the parameters the code sets and hands them back; there is no state machine to run. The controller's clips are art
// (blank, so a clip ends as soon as it plays); the events its clips call at their end ship as the prefab's data (m_endEvents: a bool parameter's value, and the function
// its state's clip calls), sent when the code sets that value to the scripts of the animator's object, and of a placeholder animator's owner (the object whose field it
// stands in for, as the prefab's animator sits on that object).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [System.NonSerialized] Dictionary<string, object> m_parameters = new Dictionary<string, object>();

        internal class EndEvent
        {
            public string parameter;
            public bool value;
            public string function;
        }

        [SerializeField] EndEvent[] m_endEvents = new EndEvent[0];

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        T Get<T>(string name)
        {
            object v;
            return m_parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T);
        }

        public void SetBool(string name, bool value)
        {
            m_parameters[name] = value;
            foreach (EndEvent e in m_endEvents)
            {
                if (e.parameter == name && e.value == value)
                {
                    gameObject.SendMessage(e.function, SendMessageOptions.DontRequireReceiver);
                    Transform holder = gameObject.m_placeholder ? transform.parent : null;
                    if (holder != null && holder.parent != null)
                    {
                        holder.parent.gameObject.SendMessage(e.function, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetInteger(string name, int value) { m_parameters[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetFloat(string name, float value) { m_parameters[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetTrigger(string name) { m_parameters[name] = true; }
        public void ResetTrigger(string name) { m_parameters.Remove(name); }

        public void Play(string stateName)
        {
        }

        public void Play(string stateName, int layer)
        {
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }
}
