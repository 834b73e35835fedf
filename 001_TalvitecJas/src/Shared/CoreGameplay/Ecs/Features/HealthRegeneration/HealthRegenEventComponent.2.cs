/*
 * Event record raised when regeneration raises an entity's health. The amount field holds the
 * health gained, and character holds the healed entity's identity.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network;
using Newtonsoft.Json;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    [Events]
    public class HealthRegenEventComponent : IComponent
    {
        public uint amount;
        public CcgEntityId character;

    }
}
