namespace Talvitec.Jas.Client.Core.ResourceSystem.Components
{
    /// <summary>
    /// A part of a resource behaviour that tells the resource system how to treat the resource.
    /// </summary>
    public interface IResourceComponent
    {
    }
}
