/*
 * Event model whose payload is AnimateArgs. It adds nothing to its base.
 */
namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentAnimation : ModelComponentEvent<AnimateArgs>
    {
    }
}
