/*
 * Holds the 26 uppercase Latin letters A to Z in order, with their count in Size.
 */
namespace Talvitec.Jas.Shared.Utils
{
    public static class Alphabet
    {
        public static readonly string Chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        public static readonly int Size = Chars.Length;
    }
}
