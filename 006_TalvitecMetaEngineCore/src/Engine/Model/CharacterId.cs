/*
 * A typed character identifier held in the shared either-int-or-string key base. It is built only
 * through the ValueOf factories, which hand the base a constructor for the matching form. The ==
 * and != operators delegate to the base's Equals.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class CharacterId : EitherUnsignedIntStringKey<CharacterId>
    {
        private CharacterId(
            int hashCode,
            string symbolKey
        ) : base(hashCode, symbolKey)
        {
        }

        private CharacterId(int value) : base(value)
        {
        }

        public static CharacterId ValueOf(string str) =>
            EitherUnsignedIntStringKey<CharacterId>.ValueOf(str, (hc, key) => new CharacterId(hc, key));

        public static CharacterId ValueOf(int value) =>
            EitherUnsignedIntStringKey<CharacterId>.ValueOf(value, index => new CharacterId(index));

        /// <summary>
        /// Compares through the base's static Equals, so == compares by value and not by reference.
        /// </summary>
        public static bool operator ==(CharacterId x, CharacterId y) =>
            EitherUnsignedIntStringKey<CharacterId>.Equals(x, y);
        public static bool operator !=(CharacterId x, CharacterId y) =>
            !EitherUnsignedIntStringKey<CharacterId>.Equals(x, y);


        public override string ToString()
        {
            // Wraps the base text, for example character_id(...), and this text also serves as the
            // event path part for ids that are not index keys.
            return $"character_id({base.ToString()})";
        }
    }
}
