// Stand-in for UnityEngine.SendMessageOptions: whether SendMessage insists on a receiver.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
    }
}
