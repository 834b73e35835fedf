/*
 * Registers the two client spawn systems for AI. Both receive the same HashSet of server entities,
 * so they work on one shared collection.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public static class AiClientGameModule
    {
        public static void Init(Contexts contexts, ClientGameBuilder builder, IAiBehaviourFactory aiBehaviourFactory)
        {
            var aiEntities = new HashSet<ServerEntity>();
            builder.AddSpawnSystem(new AiAddControllerSystem(contexts, aiBehaviourFactory, aiEntities));
            builder.AddSpawnSystem(new AiEnqueueControllerSystem(contexts, aiEntities));
        }
    }
}
