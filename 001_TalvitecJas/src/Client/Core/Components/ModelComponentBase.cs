/*
 * An empty base class from which the model components here derive.
 */
namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentBase
    {
    }
}
