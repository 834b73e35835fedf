/*
 * Returns the client's bot systems in a fixed order. The predefined-bots spawner comes first and
 * is the one given the bot manager; the general bot spawner comes second.
 */
using System.Collections.Generic;
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Systems ;

public static class ClientBotSystems
{
    [NotNull, ItemNotNull]
    public static IEnumerable<ISystem> Create(Contexts contexts, IBotManager botManager)
    {
        return new ISystem[]
        {
            new ClientSpawnPredefinedBotsSystem(contexts, botManager),
            new ClientSpawnBotSystem(contexts)
        };
    }
}
