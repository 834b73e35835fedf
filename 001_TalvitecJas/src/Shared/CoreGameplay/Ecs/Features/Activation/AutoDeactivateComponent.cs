/*
 * Server-side auto-deactivation timer that holds the remaining seconds and the full duration,
 * replicated as two floats. EqualsTo compares the remaining time with tolerance 1e-06 and the full
 * time with 0.01, so drift below 0.01 in fullTime is not treated as a change.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
    using Talvitec.Jas.Shared.Network.Serialization;
    using Talvitec.Jas.Shared.Utils;
    using UnityEngine;

	[Server]
	public class AutoDeactivateComponent : IReplicationComponent
	{
		/// <summary>
		/// Decremented every frame by ServerAutoDeactivationAbilitySystem. At zero or below, that
		/// system requests an internal deactivation.
		/// </summary>
		public float timeTillDeactivation;
		public float fullTime;

		public void ReadFrom(IDataReader reader)
		{
			this.timeTillDeactivation = reader.ReadFloat();
			this.fullTime = reader.ReadFloat();
		}

		public void WriteTo(IDataWriter writer)
		{
			writer.WriteFloat(this.timeTillDeactivation);
			writer.WriteFloat(this.fullTime);
		}

		public void CopyTo(IReplicationComponent component)
		{
			AutoDeactivateComponent target = (AutoDeactivateComponent) component;
			target.timeTillDeactivation = this.timeTillDeactivation;
			target.fullTime = this.fullTime;
		}

		public bool EqualsTo(IReplicationComponent component)
		{
			var target = (AutoDeactivateComponent) component;
			return FloatUtils.AlmostEqual(target.timeTillDeactivation, this.timeTillDeactivation, 1e-06f) &&
			       FloatUtils.AlmostEqual(target.fullTime, this.fullTime, 0.01f);
		}
	}
}
