using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    /// <summary>
    /// Carries only the amount. Which currency or faction receives it is not part of the command.
    /// </summary>
    public class GrantCurrencyAndFactionExpCommand : ICommand
    {
        public int Amount;

        /// <summary>Should faction level up but not call player commands</summary>
        public bool SkipLevelRewards;
    }
}
