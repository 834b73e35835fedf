/*
 * Six gameplay role values, from Assault to Specialist.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    public enum GameplayType
    {
        Assault,
        Brawler,
        Tank,
        Scout,
        Support,
        Specialist
    }
}
