/*
 * Immutable key pairing an owner id with a source id. Equals, ==, != and the hash all use both
 * ids, so two keys match only when owner and source both match. AgroComponent uses it as a primary
 * entity index, which allows at most one agro entity per owner-source pair.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
  public readonly struct AgroId : IEquatable<AgroId>
  {
    public readonly CcgEntityId ownerId;
    public readonly CcgEntityId sourceId;

    public AgroId(CcgEntityId ownerId, CcgEntityId sourceId)
    {
      this.ownerId = ownerId;
      this.sourceId = sourceId;
    }

    public bool Equals(AgroId other)
    {
      return ownerId.Equals(other.ownerId) && sourceId.Equals(other.sourceId);
    }

    public override bool Equals(object obj)
    {
      return obj is AgroId other && Equals(other);
    }

    public override int GetHashCode()
    {
      return HashCode.Combine(ownerId, sourceId);
    }

    public static bool operator ==(AgroId left, AgroId right)
    {
      return left.Equals(right);
    }

    public static bool operator !=(AgroId left, AgroId right)
    {
      return !left.Equals(right);
    }
  }
}
