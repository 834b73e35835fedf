/*
 * Client-only link from an entity to the scene zone whose settings the force system reads.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone
{
    [Client]
    public class TravolatorZoneComponent : IComponent
    {
        public global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone.TravolatorZone zoneView;
    }
}
