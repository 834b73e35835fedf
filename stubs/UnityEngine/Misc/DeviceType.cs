// Stand-in for UnityEngine.DeviceType: the kind of device.
namespace UnityEngine
{
    public enum DeviceType
    {
        Unknown = 0,
        Console = 2,
        Desktop = 3,
    }
}
