/*
 * Turns clicks on three view-model buttons into public events: "button" raises OnNext,
 * "gdprReferenceButton" raises OnGdprClick and "eulaButton" raises OnEulaClick.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.Core.Components;

namespace Talvitec.Jas.Client.UI.GDPRDialog
{
	[PublicAPI]
	public class GuiControllerGdprDialog : GuiControllerShooterBase<Core.Components.ModelsComponentContainer>
	{
		public GameEvent<GameEventArgs> OnNext { get; } = new GameEvent<GameEventArgs>();
		public GameEvent<GameEventArgs> OnGdprClick { get; } = new GameEvent<GameEventArgs>();
		public GameEvent<GameEventArgs> OnEulaClick { get; } = new GameEvent<GameEventArgs>();
        
		protected override void CustomInit()
		{
			base.CustomInit();
			
			// The forwarding is set up only here, after base initialisation, so subscribers to
			// these events hear nothing until CustomInit has run.
			SubscribeAggregator.Redispatch(ViewModel.Clicked("button"), OnNext);
			SubscribeAggregator.Redispatch(ViewModel.Clicked("gdprReferenceButton"), OnGdprClick);
			SubscribeAggregator.Redispatch(ViewModel.Clicked("eulaButton"), OnEulaClick);
		}
	}
}
