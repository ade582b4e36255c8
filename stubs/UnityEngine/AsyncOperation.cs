// Stand-in for the Unity engine's AsyncOperation: a load that a coroutine can wait on; the stand-in's loads finish at once.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone = true;

        public bool isDone
        {
            get { return m_isDone; }
        }

        public float progress
        {
            get { return m_isDone ? 1f : 0f; }
        }

        public int priority { get; set; }

        public bool allowSceneActivation { get; set; }

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            m_isDone = true;
            if (completed != null)
            {
                completed(this);
            }
        }
    }
}
