/*
 * Exposes the ICcgGame instance through the read-only Game property.
 */
namespace Talvitec.Jas.Client.CoreGameplay
{
    public interface IGameManager
    {
        ICcgGame Game { get; }
    }
}
