/*
 * Marks an entity that exposes a ModelsComponentContainer through its Container property.
 */
using Talvitec.Jas.Client.Core.Components;

namespace Talvitec.Jas.Client.Features.Abilities
{
    public interface IEntityWithComponentContainer
    {
        ModelsComponentContainer Container { get; }
    }
}
