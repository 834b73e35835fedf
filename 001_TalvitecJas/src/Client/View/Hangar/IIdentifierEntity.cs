/*
 * Gives an entity a string ID.
 */
namespace Talvitec.Jas.Client.View.Hangar
{
    public interface IIdentifierEntity
    {
        string ID { get; }
    }
}
