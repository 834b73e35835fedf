/*
 * Contract for a movement behaviour that runs for each client entity with its input and frame
 * time. It exposes an immunity kind and a SnapToGround flag that defaults to true.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public interface IPhysicsMoveBehaviour: IMetaDataSlave
    {
        PhysicsImmunityKind Immunity { get; }
        void Execute(
            Contexts contexts,
            ClientEntity entity,
            Shared.CoreGameplay.Ecs.Components.InputComponent input,
            float deltaTime
        );
        public bool SnapToGround => true;
    }
}
