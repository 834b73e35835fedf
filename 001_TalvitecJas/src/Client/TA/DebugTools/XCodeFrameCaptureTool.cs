/*
 * Frame-capture entry points for a platform where capture isn't supported: a capture request only
 * logs an error through the shared logger, and the per-frame begin and end hooks are empty.
 */
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Client.TA.DebugTools
{
    public class XCodeFrameCaptureTool
    {
        private static readonly ILog Logger = LogManager.CreateLog<XCodeFrameCaptureTool>();
        
        public static void CaptureFramesToXCode(uint frameCount)
        {
            Logger.Error($"{nameof(XCodeFrameCaptureTool)} is not supported on this platform");
        }

        public static void OnFrameBegin()
        {
        }
        
        public static void OnFrameEnd()
        {
        }
    }
}
