/*
 * Immutable value key for one batch of hits reported by a client, made of the client frame, the
 * server frame, and the source and target entity ids. Two keys are equal only when all four fields
 * match. The hash mixes the same four fields, so the key can be used in a dictionary of
 * accumulated hits.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    public readonly struct ClientHitKey : IEquatable<ClientHitKey>
    {
        public readonly uint ClientFrame;
        public readonly uint ServerFrame;
        public readonly CcgEntityId SourceId;
        public readonly CcgEntityId TargetId;

        public ClientHitKey(uint clientFrame, uint serverFrame, CcgEntityId sourceId, CcgEntityId targetId)
        {
            ClientFrame = clientFrame;
            ServerFrame = serverFrame;
            SourceId = sourceId;
            TargetId = targetId;
        }

        public bool Equals(ClientHitKey other) =>
            ClientFrame == other.ClientFrame &&
            ServerFrame == other.ServerFrame &&
            SourceId.Equals(other.SourceId) &&
            TargetId.Equals(other.TargetId);

        public override bool Equals(object obj) =>
            obj is ClientHitKey other && Equals(other);

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next field; unchecked lets the
                // multiplication wrap on overflow instead of throwing.
                var hashCode = (int)ClientFrame;
                hashCode = (hashCode * 397) ^ (int)ServerFrame;
                hashCode = (hashCode * 397) ^ SourceId.GetHashCode();
                hashCode = (hashCode * 397) ^ TargetId.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(ClientHitKey left, ClientHitKey right) =>
            left.Equals(right);

        public static bool operator !=(ClientHitKey left, ClientHitKey right) =>
            !left.Equals(right);
    }
}
