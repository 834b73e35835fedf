/*
 * Command with no fields; its type alone is the whole request.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands.Cheats
{
    public class ForceMetaTutorCommand : ICommand { }
}
