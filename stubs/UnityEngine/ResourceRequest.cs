// Stand-in for the Unity engine's ResourceRequest: an asynchronous Resources load, done at once.
namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;

        public Object asset
        {
            get { return m_asset; }
        }
    }
}
