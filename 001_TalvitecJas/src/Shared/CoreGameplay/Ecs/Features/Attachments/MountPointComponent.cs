/*
 * Client-side component holding the Transform that serves as an entity's mount pivot.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Attachments
{
    [Client]
    public class MountPointComponent : IComponent
    {
        public Transform pivot;
    }
}
