// Stand-in for the Unity engine's Coroutine: a running coroutine of a MonoBehaviour, with its stack of nested IEnumerators.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal string m_methodName;
        internal bool m_done;
        internal int m_frame;
        internal float m_waitTime = -1f;
        internal float m_waitRealtime = -1f;
        internal object m_waitFor;
        internal bool m_endOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_root = routine;
            m_stack.Push(routine);
        }
    }
}
