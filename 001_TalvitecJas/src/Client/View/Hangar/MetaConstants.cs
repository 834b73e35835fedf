/*
 * Tag strings for hangar view objects: one for characters and one for slots.
 */
namespace Talvitec.Jas.Client.View.Hangar
{
    public static class MetaConstants
    {
        public static class ViewTags
        {
            public const string Character = "character";
            public const string Slot = "slot";
        }
    }
}
