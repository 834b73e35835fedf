/*
 * Server setup for characters' leaper abilities. The base class receives a filter that selects
 * abilities with a leaper component, and InitAbility fills each such ability from its blueprint.
 * It copies the blueprint's leaper component and marks it for init replication. It then creates
 * two child sub-abilities, carrying collision damage (slot 1) and area damage (slot 2), and stores
 * their ids back into the copied component.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Meta.Model.Config;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    public class ServerLeaperInitAbilitySystem : InitCharacterAbilityBase
    {
        private readonly IEntityIdentityFactory _idFactory;
        
        public ServerLeaperInitAbilitySystem(Contexts contexts, JasGameConfig gameConfig, IEntityIdentityFactory idFactory) : base(contexts, gameConfig, idFactory, ability => ability.hasLeaperAbility)
        {
            _idFactory = idFactory;
        }

        protected override void InitAbility(Contexts contexts, ServerEntity character,
            ServerEntity ability, ClientEntity blueprint)
        {
            var leaperAbility = blueprint.leaperAbility;
            // The copy must come first; otherwise it would overwrite the two id fields written
            // below.
            leaperAbility.CopyTo(ability);
            ReplicationUtils.AddReplication<LeaperAbilityComponent>(ability, ReplicationKind.Init);
            ability.leaperAbility.collisionDamageSourceId.value = CreateSubAbility(contexts.server, ability, _idFactory.Next(), 1, leaperAbility.collisionDamage.value).Value;
            ability.leaperAbility.aoeDamageSourceId.value = CreateSubAbility(contexts.server, ability, _idFactory.Next(), 2, leaperAbility.aoeDamage.value).Value;
        }
        
        /// <summary>
        /// Creates the child under the parent with the given id, slot and damage override, and
        /// replicates its owner, parent, identity and sub-ability components on init. Returns the
        /// same id it received.
        /// </summary>
        private static CcgEntityId CreateSubAbility(ServerContext context, ServerEntity parent, CcgEntityId subAbilityId, uint slot, uint damage)
        {
            var subAbility = context.CreateWithParent(subAbilityId, parent);
            subAbility.GetOrAdd<SubAbilityComponent>().slotNumber.value = slot;

            subAbility.AddSrvOverwriteDamage(damage);
            var replication = subAbility.AddReplication();
            replication.Add<OwnerIdComponent>(ReplicationKind.Init);
            replication.Add<ParentComponent>(ReplicationKind.Init);
            replication.Add<EntityIdentityComponent>(ReplicationKind.Init);
            replication.Add<SubAbilityComponent>(ReplicationKind.Init);
            return subAbilityId;
        }
    }
}
