/*
 * Reads device, OS, GPU and screen properties once, in Init, and caches them in two forms. One is
 * a labelled block with one item per line for display. The other is a set of separate fields that
 * GetPureInfo joins with semicolons. Later calls only return the cached text, so a change made
 * after Init, such as a new resolution, does not appear until Init runs again. GetTitle and
 * GetPureInfo list the same ten columns in the same order.
 */
using System.Text;
using UnityEngine;

namespace Talvitec.Jas.Client.TA.Benchmarks.BenchmarkModules
{
    public class DeviceInfoBenchmarkModule : BaseBenchmarkModule
    {
        private string _deviceModel;
        private string _gpuName;
        private string _cpuName;
        private string _osName;
        private string _sysMemorySize;
        private string _gpuMemorySize;
        private string _apiName;
        private string _screen;
        private string _maxTextureSize;
        private string _shaderLevel;
        
        private string _result;

        protected override void OnInit()
        {
            _deviceModel = SystemInfo.deviceModel ?? "";
            _gpuName = SystemInfo.graphicsDeviceName ?? "";
            _cpuName = $"{SystemInfo.processorType}({SystemInfo.processorCount} cores)";
            _osName = SystemInfo.operatingSystem ?? "";
            _sysMemorySize = $"{SystemInfo.systemMemorySize}";
            _gpuMemorySize = $"{SystemInfo.graphicsMemorySize}";
            _apiName = SystemInfo.graphicsDeviceType.ToString() ?? "";
            // Example: "1920x1080x60Hz". Width and height come from Screen, and the rate comes
            // from the current display resolution.
            _screen = $"{Screen.width}x{Screen.height}x{Screen.currentResolution.refreshRate}Hz";
            _maxTextureSize = $"{SystemInfo.maxTextureSize}";
            _shaderLevel = $"{SystemInfo.graphicsShaderLevel}";
            
            var deviceModel = $"Device: {_deviceModel}";
            var gpuName = $"GPU: {_gpuName}";
            var cpuName = $"CPU: {_cpuName}";
            var osName = $"OS: {_osName}";
            var memory = $"Memory (Sys/GPU): {_sysMemorySize} / {_gpuMemorySize} MB";
            var apiName = $"API: {_apiName}";
            var screen = $"Screen: {_screen}";
            var maxTextureSize = $"Max texture size: {_maxTextureSize}px";
            var shaderLevel = $"Shader level: {_shaderLevel}";
            
            // The lines are reordered here to match the column order of GetTitle. The trailing
            // newline separates this block from the next module's output.
            _result = 
                $"{screen}\n{apiName}\n{shaderLevel}\n{maxTextureSize}\n{osName}\n{deviceModel}\n{cpuName}\n{gpuName}\n{memory}\n";
        }
        
        public override void GetInfoTo(StringBuilder output)
        {
            output.Append(_result);
        }

        public override string GetTitle()
        {
            return "Screen;API;Shader level;Max Texture Size;OS;Device;CPU;GPU;Sys Memory (MB);GPU Memory (MB);";
        }
        
        public override string GetPureInfo()
        {
            return $"{_screen};{_apiName};{_shaderLevel};{_maxTextureSize};{_osName};{_deviceModel};{_cpuName};{_gpuName};{_sysMemorySize};{_gpuMemorySize};";
        }
    }
}
