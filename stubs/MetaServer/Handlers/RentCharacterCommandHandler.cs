// Stands in for the meta server's handler of 009's RentCharacterCommand: with an active subscription
// that carries rent content, and fewer rented copies of the character than its limit (the client's
// InitRent rule), the character is created and marked rented.
using System;
using System.Linq;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class RentCharacterCommandHandler : IHandler<RentCharacterCommand>
    {
        public void Handle(Context context, RentCharacterCommand command)
        {
            var player = JasSession.Of(context);
            var id = BlueprintId.ValueOf(command.DescriptionId);
            if (player.Characters.Count(c => c.IsRented() && c.Description.Id == id) >= JasSession.RentLimit(player, context))
                throw new InvalidOperationException("Rent is not available for character " + command.DescriptionId);
            player.Characters.CreateNewCharacter(id).SetRented(true);
        }
    }
}
