/*
 * Plain mutable holder for shield ability settings. ShieldAbilityDescription keeps one instance
 * and rewrites all seven properties every time its settings are read.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield
{
	public class ReusableShieldAbilitySettings : IShieldAbilitySettings
	{
		public float SpeedFactor { get; set; }
		public Vector3 Size { get; set; }
		public uint HitPoints { get; set; }
		public uint HitPointRegeneration { get; set; }
		public float RegenerationStartPercent { get; set; }
		public float ActivationAfterRegenerationPercent { get; set; }
		public bool DestroyEmpty { get; set; }
	}
}
