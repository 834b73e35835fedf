/*
 * Behavior-tree shared variable holding a CollectionOfStructs of T; the explicit cast builds a new
 * shared variable whose value is the given collection.
 */
using System;
using BehaviorDesigner.Runtime;
using Talvitec.Jas.Shared.Collections;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiCollections
{
    [Serializable]
    public class SharedList<T> : SharedVariable<CollectionOfStructs<T>> where T : struct
    {
        public static explicit operator SharedList<T>(CollectionOfStructs<T> value) => new SharedList<T>
        {
            mValue = value
        };
    }
}
