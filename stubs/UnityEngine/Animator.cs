// Stand-in for the Unity engine's Animator: keeps the parameters the code sets and hands them back; there is no state machine to run.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [System.NonSerialized] Dictionary<string, object> m_parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        T Get<T>(string name)
        {
            object v;
            return m_parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T);
        }

        public void SetBool(string name, bool value) { m_parameters[name] = value; }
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
