/*
 * Auto-replicated Vector2 field, read and written with the reader's and writer's Vector2 methods.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public class Vector2Field : AutoReplicationField<Vector2>
    {
        public Vector2Field()
            : base(reader => reader.ReadVector2(), (writer, v) => writer.WriteVector2(v))
        {
        }
    }
}
