/*
 * Marks the server's game entity as allowing cheats once, when the systems are initialized.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Meta.Engine.TestKit;
using Collections = System.Collections;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats
{
    public class CheatInitSystem : IInitializeSystem
    {
        private readonly Contexts _contexts;

        public CheatInitSystem(Contexts contexts)
        {
            _contexts = contexts;
        }

        public void Initialize()
        {
            // gameEntity is read without a null check, so the game entity must already exist when
            // Initialize runs.
            _contexts.server.gameEntity.isCheatsAllowed = true;
        }
    }
}
