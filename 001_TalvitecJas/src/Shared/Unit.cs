/*
 * A single shared instance standing for no meaningful value, reachable only through Instance.
 */
namespace Talvitec.Jas.Shared
{
    public sealed class Unit
    {
        public static readonly Unit Instance = new Unit();

        private Unit()
        {
        }
    }
}
