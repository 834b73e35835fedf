/*
 * Marker component for client and server that carries no data: reading, writing, copying and
 * interpolating do nothing, and EqualsTo returns true for any argument, so only its presence on an
 * entity matters.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  [Client]
  [Server]
  public class PhysicsUnderExternalForces : IInterpolationComponent
  {
    public void ReadFrom(IDataReader reader)
    {
    }

    public void WriteTo(IDataWriter writer)
    {
    }

    public void CopyTo(IReplicationComponent component)
    {
    }

    public bool EqualsTo(IReplicationComponent component)
    {
      return true;
    }

    public void Interpolate(IComponent start, IComponent end, float progress)
    {
    }
  }
}
