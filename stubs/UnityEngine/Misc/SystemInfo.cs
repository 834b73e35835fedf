// Stand-in for UnityEngine.SystemInfo: facts about the device, taken from the machine the player runs on where it can
// tell them; the graphics ones describe no GPU (nothing renders).
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";

        public static string deviceModel => Environment.MachineName;

        public static string deviceName => Environment.MachineName;

        public static string deviceUniqueIdentifier => Environment.MachineName;

        public static DeviceType deviceType => DeviceType.Desktop;

        public static string operatingSystem => Environment.OSVersion.ToString();

        public static OperatingSystemFamily operatingSystemFamily
            => OperatingSystem.IsWindows() ? OperatingSystemFamily.Windows : OperatingSystem.IsMacOS() ? OperatingSystemFamily.MacOSX : OperatingSystemFamily.Linux;

        public static int processorCount => Environment.ProcessorCount;

        public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();

        public static int processorFrequency => 0;

        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));

        public static float batteryLevel => -1f;

        public static BatteryStatus batteryStatus => BatteryStatus.Unknown;

        public static string graphicsDeviceName => "Null Device";

        public static string graphicsDeviceVendor => string.Empty;

        public static string graphicsDeviceVersion => string.Empty;

        public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.Null;

        public static int graphicsMemorySize => 0;

        public static int graphicsShaderLevel => 0;

        public static int maxTextureSize => 0;

        public static bool supportsInstancing => false;

        public static bool supportsComputeShaders => false;
    }
}
