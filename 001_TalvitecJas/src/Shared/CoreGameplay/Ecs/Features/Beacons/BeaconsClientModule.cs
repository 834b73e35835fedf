/*
 * Registers the client beacon system, which derives per-beacon contest flags, as a prepare-frame
 * system in the client game builder.
 */
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Client.CoreGameplay.Features.Beacons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons
{
    public static class BeaconsClientModule
    {
        public static void Init(Contexts contexts, ClientGameBuilder builder)
        {
            builder.AddPrepareFrameSystem(new BeaconsClientResolveUnderContestSystem(contexts));
        }
    }
}
