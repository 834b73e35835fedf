/*
 * Input-context event component carrying a team slot number and a spawn point number.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events {
    [Input]
    public class SpawnCharacterFromDropTeamSlotEvent : IComponent {
        public int slotNumber;
        public int spawnPointNumber;
    }
}
