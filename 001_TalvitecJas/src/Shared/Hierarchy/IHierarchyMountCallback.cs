namespace Talvitec.Jas.Shared.Hierarchy
{
    /// <summary>
    /// A component on a view that is told once the view has been mounted under a hierarchy node.
    /// </summary>
    public interface IHierarchyMountCallback
    {
        void OnMounted(IHierarchyNode mountNode);
    }
}
