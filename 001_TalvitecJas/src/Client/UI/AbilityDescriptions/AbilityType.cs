/*
 * Whether an ability is shown as active or passive.
 */
namespace Talvitec.Jas.Client.UI.AbilityDescriptions
{
    public enum AbilityType
    {
        Active,
        Passive,
    }
}
