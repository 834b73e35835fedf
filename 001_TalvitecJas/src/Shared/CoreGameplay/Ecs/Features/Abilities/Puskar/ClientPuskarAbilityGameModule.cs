/*
 * Wires the client Puskar ability systems into the game builder. Two init systems turn new server
 * abilities into requests and then resolve them, and one exec system tracks zone population.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.CoreGameplay;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public static class ClientPuskarAbilityGameModule
    {
        public static void Init(
            Contexts contexts,
            ClientGameBuilder gameBuilder,
            List<IDisposable> disposableObjects)
        {
            gameBuilder.AddInitAbilitySystem(new ClientPuskarInitAbilitySystem(contexts));
            gameBuilder.AddInitAbilitySystem(new ClientPuskarScheduleInitAbilitySystem(contexts));
            
            var trackZonePopulationSystem = new ClientPuskarTrackZonePopulationSystem(contexts);
            // The tracking system is registered for disposal as well as execution.
            disposableObjects.Add(trackZonePopulationSystem);
            gameBuilder.AddExecAbilitySystem(trackZonePopulationSystem);
        }
    }
}
