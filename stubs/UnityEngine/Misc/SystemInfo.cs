// Stand-in for UnityEngine.SystemInfo: facts about the device, taken from the machine the player runs on where it can
// tell them; the graphics ones describe no GPU (nothing renders).
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public static string deviceModel => Environment.MachineName;

        public static DeviceType deviceType => DeviceType.Desktop;

        public static string operatingSystem => Environment.OSVersion.ToString();

        public static int processorCount => Environment.ProcessorCount;

        public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();

        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));

        public static float batteryLevel => -1f;

        public static BatteryStatus batteryStatus => BatteryStatus.Unknown;

        public static string graphicsDeviceName => "Null Device";

        public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.Null;

        public static int graphicsMemorySize => 0;

        public static int graphicsShaderLevel => 0;

        public static int maxTextureSize => 0;
    }
}
