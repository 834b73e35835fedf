/*
 * Carries one error as three strings: its source, its location and its message.
 * PassThroughGameConfigBuilder uses it as the error type of its result.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class Error
    {
        public readonly string Source;
        public readonly string Location;
        public readonly string Message;

        public Error(string source, string location, string message)
        {
            Source = source;
            Location = location;
            Message = message;
        }
    }
}
