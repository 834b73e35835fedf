/*
 * Benchmark debug dialog controller that adds no members, so its behaviour comes entirely from
 * GuiControllerShooterBase.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.BattleDebug
{
    public sealed class GuiControllerBenchmarkDebugDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
    }
}
