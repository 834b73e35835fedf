using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Views
{
    /// <summary>
    /// The scene view of a client entity. The view service creates it and calls InitializeView
    /// with the entity and the locator of the view's hierarchy nodes.
    /// </summary>
    public interface IViewController
    {
        ClientEntity Entity { get; }

        Contexts Contexts { get; }

        HierarchyLocator HierarchyLocator { get; }

        bool IsActive { get; }

        Transform Transform { get; }

        GameObject gameObject { get; }

        void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity);

        void SetActive(bool state);

        void DestroyView();
    }
}
