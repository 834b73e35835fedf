/*
 * Server-only flag component with no fields. Its presence on an entity is the only data.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    using UnityEngine;

    [Server]
	public class ManualCooldown : IComponent
	{
	}
}
