/*
 * Unique client component that exposes the ISoundService instance to systems through the client
 * context.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound {
    [Client, Unique]
    public class SoundServiceComponent : IComponent {
        public ISoundService value;
    }
}
