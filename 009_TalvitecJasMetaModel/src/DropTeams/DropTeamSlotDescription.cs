/*
 * Immutable description of one drop-team slot: the requirements it exposes through
 * IUnlockDescription and an optional predefined character for that slot, both fixed at
 * construction.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
    public sealed class DropTeamSlotDescription : IUnlockDescription
    {
        public Requirements Requirements { get; }
        public Maybe<PlayerInitialDropTeamMember> PredefinedCharacter { get; }

        public DropTeamSlotDescription(Requirements requirements, Maybe<PlayerInitialDropTeamMember> predefinedCharacter)
        {
            Requirements = requirements;
            PredefinedCharacter = predefinedCharacter;
        }
    }
}
