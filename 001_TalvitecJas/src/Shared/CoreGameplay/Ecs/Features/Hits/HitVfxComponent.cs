/*
 * Client component holding a VFX name as a string.
 */
using Newtonsoft.Json;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits
{
    [Client]
    public class HitVfxComponent : IComponent
    {
        public string name;
    }
}
