// Stand-in for UnityEngine.Device.Application: the application facts as the device (or the editor's device simulator)
// reports them; on the player they are UnityEngine.Application's.
namespace UnityEngine.Device
{
    public static class Application
    {
        public static RuntimePlatform platform => UnityEngine.Application.platform;
    }
}
