/*
 * Empty abstract base class with no members.
 */
namespace Talvitec.Jas.Client.Core.EventsSystem
{
	public abstract class GameEventAbstract
	{
	}
}
