/*
 * Client-only component holding a weapon's maximum shots count as an unsigned value.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
	[Client]
	public class WeaponMaxShotsCountComponent : IComponent
	{
		public uint value;
	}
}
