/*
 * Client-only component carrying a single float value for a weapon.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
	[Client]
	public class WeaponOutOfSyncTimeoutComponent : IComponent
	{
		public float value;
	}
}
