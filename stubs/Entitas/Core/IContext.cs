// Stand-in for Entitas.IContext: the part of a context that does not depend on the entity type.
using System.Collections.Generic;

namespace Entitas
{
    public interface IContext
    {
        event ContextEntityChanged OnEntityCreated;
        event ContextEntityChanged OnEntityWillBeDestroyed;
        event ContextEntityChanged OnEntityDestroyed;

        int totalComponents { get; }
        Stack<IComponent>[] componentPools { get; }
        ContextInfo contextInfo { get; }
        int count { get; }

        void DestroyAllEntities();
        void AddEntityIndex(IEntityIndex entityIndex);
        IEntityIndex GetEntityIndex(string name);
        void ResetCreationIndex();
        void ClearComponentPools();
        void RemoveAllEventHandlers();
        void Reset();
    }
}
