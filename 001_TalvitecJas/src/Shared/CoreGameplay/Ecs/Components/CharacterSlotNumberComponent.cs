/*
 * Replicated unsigned slot number whose behaviour is all inherited from the uint base, present in
 * client, server and meta contexts.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server, Meta]
    public class CharacterSlotNumberComponent : UintRIComponentBase<CharacterSlotNumberComponent> {
    }
}
