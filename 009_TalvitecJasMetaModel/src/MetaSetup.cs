/*
 * Process-wide mutable static settings: a cheat flag defaulting to true, the serializer, and a
 * test-environment flag.
 */
namespace Talvitec.Jas.Meta.Model
{
    public class MetaSetup
    {
        public static bool AllowCheats = true;
        public static IBundleDtoSerializer Serializer;

        public static bool IsTestEnvironment = false;
    }
}
