/*
 * Derives the three exception-reporting switches from the single mutable DevelopMode flag, which
 * is off unless code sets it.
 */
namespace Talvitec.Meta.Engine.Core.Commons
{
    public static class Settings
    {
        public static bool DevelopMode = false;

        public static bool DumpExceptionStackTrace => DevelopMode;
        
        public static bool DumpExceptionsToLog => DevelopMode;
        
        public static bool DumpExceptionsToApiResponse => DevelopMode;
    }
}
