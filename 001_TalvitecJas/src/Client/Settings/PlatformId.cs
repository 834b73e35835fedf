/*
 * Lower-case string ids for the Android, iOS and PC platforms.
 */
namespace Talvitec.Jas.Client.Settings
{
    public static class PlatformId
    {
        public const string Android = "android";
        public const string IOS = "ios";
        public const string PC = "pc";
    }
}
