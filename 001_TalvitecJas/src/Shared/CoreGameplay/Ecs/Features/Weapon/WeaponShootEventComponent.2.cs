/*
 * Event component carrying the id of the weapon that fired.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
	[Events]
	public class WeaponShootEventComponent : IComponent
	{
		public CcgEntityId weaponId;
	}
}
