/*
 * Holds the fixed connection key string "JAS" as a shared static value.
 */
namespace Talvitec.Jas.Shared.Network
{
    public static class ClientConnectionKey
    {
        public static readonly string Value = "JAS";
    }
}
