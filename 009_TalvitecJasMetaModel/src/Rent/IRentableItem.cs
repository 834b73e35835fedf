/*
 * A rentable item that exposes its backing Item only within this assembly.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Rent
{
    public interface IRentableItem
    {
        internal Item BackedItem { get; }
    }
}
