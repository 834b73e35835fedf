/*
 * Two models each holding an observable Vector2; they differ only in that the second passes the
 * Always dispatch mode.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentVector2 : ModelComponentBase
    {
        public NotifierProperty<Vector2> Value { get; } = new NotifierProperty<Vector2>();
    }

    public class ModelComponentVector2AlwaysNotifiable : ModelComponentBase
    {
        public NotifierProperty<Vector2> Value { get; } = new NotifierProperty<Vector2>(TypeDispatchEventMode.Always);
    }
}
