/*
 * Client module that registers the zone loader as a load-meta system and the zone force system in
 * the physics external-forces stage.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.CoreGameplay;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone
{
    [ClientGameModule]
    public static class TravolatorZoneClientModule
    {
        [UsedImplicitly]
        public static void Init(ClientGameBuilder builder, Contexts contexts)
        {
            builder.AddLoadMetaSystem(new TravolatorZoneLoadSystem(contexts));
            builder.AddPhysicsExternalForces(new TravolatorZoneApplyForcesSystem(contexts));
        }
    }
}
