/*
 * Quest screen navigation tabs; the enum has one member, Quests.
 */
namespace Talvitec.Jas.Client.UI.Quests
{
    public enum QuestsNavigationTab
    {
        Quests
    }
}
