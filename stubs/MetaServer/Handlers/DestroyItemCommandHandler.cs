// Stands in for the meta server's handler of 009's DestroyItemCommand: the character or weapon is
// removed from its collection.
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class DestroyItemCommandHandler : IHandler<DestroyItemCommand>
    {
        public void Handle(Context context, DestroyItemCommand command)
        {
            var player = JasSession.Of(context);
            var itemId = ItemId.ValueOf(command.ItemId);
            if (player.Characters.TryGetCharacter(itemId, out var character))
                player.Characters.Remove(character);
            else
                player.Weapons.Remove(player.Weapons.GetWeapon(itemId));
        }
    }
}
