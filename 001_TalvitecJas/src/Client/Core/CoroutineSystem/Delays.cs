/*
 * Shared one-second delay instance; its Seconds is settable, so a change affects every user of it.
 */
namespace Talvitec.Jas.Client.Core.CoroutineSystem
{
    public static class Delays
    {
        public static readonly CoroutineSystemWaitForSeconds OneSecond = new (1);
    }
}
