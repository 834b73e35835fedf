/*
 * Server-side setup for shield abilities. The base class picks blueprints that carry shield
 * settings, and InitAbility rebuilds the server ability entity from those serialized bytes.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield
{
	public class ServerShieldInitAbilitySystem : InitCharacterAbilityBase
	{
		public ServerShieldInitAbilitySystem(
			Contexts contexts,
			JasGameConfig gameConfig,
			IEntityIdentityFactory idFactory)
			: base(contexts, gameConfig, idFactory, a => a.hasShieldAbilitySettings)
		{
		}

		protected override void InitAbility(Contexts contexts, ServerEntity character, ServerEntity ability, ClientEntity blueprint)
		{
			var shieldAbilitySettings = blueprint.shieldAbilitySettings;
			// The blueprint's byte list is loaded into a fresh bit buffer, and CreateServer reads
			// it back in the order SerializeForServer wrote it. AddReplication supplies the
			// component on which CreateServer registers the components to replicate.
			var bitBuffer = new NetStack.Serialization.BitBuffer(375);
			bitBuffer.FromArray(shieldAbilitySettings.settingsBuffer.ToArray(), 0, shieldAbilitySettings.settingsBuffer.Count);
	
			ShieldAbilityAssetFactory.Instance.CreateServer(
				contexts.server, ability, ability.AddReplication(), new BitBufferSerializer(bitBuffer));
		}
	}
}
