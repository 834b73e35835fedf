/*
 * Command with no fields; its type alone carries the request.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public sealed class UnEquipRentedItemsCommand : ICommand
    {
    }
}
