/*
 * Holds shared gameplay constants: a tag string, two fixed entity ids and three float tolerances
 * that rise from 0.0001 to 0.01.
 */
namespace Talvitec.Jas.Shared.CoreGameplay
{
    public static class Constants
    {
        public static class Tags
        {
            public const string DropTeam = "DropTeam";
        }

        public static readonly uint BotEntityId = 100000u;
        public static readonly int DummyEntityId = 200000;

        public const float EpsilonT0 = 0.0001f;
        public const float EpsilonT1 = 0.001f;
        public const float EpsilonT2 = 0.01f;
    }
}
