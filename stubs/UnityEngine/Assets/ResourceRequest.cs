// Stand-in for UnityEngine.ResourceRequest: the asynchronous form of Resources.Load. The asset is loaded at once and
// the request completes at the next frame.
namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset => m_Asset;
    }
}
