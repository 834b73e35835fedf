/*
 * Holds a delay length in seconds, set at construction and changeable afterwards.
 */
namespace Talvitec.Jas.Client.Core.CoroutineSystem
{
    public class CoroutineSystemWaitForSeconds
    {
        public CoroutineSystemWaitForSeconds(double seconds)
        {
            Seconds = seconds;
        }

        public double Seconds { get; set; }
    }
}
