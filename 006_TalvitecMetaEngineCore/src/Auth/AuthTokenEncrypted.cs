/*
 * Wraps the encrypted token text that AuthTokenService produces and reads back.
 */
namespace Talvitec.Meta.Engine.Core.Auth
{
    public class AuthTokenEncrypted
    {
        public readonly string Value;

        public AuthTokenEncrypted(string value)
        {
            Value = value;
        }
    }
}
