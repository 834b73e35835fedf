/*
 * Registers current, total, ratio and completed components in its model container. SetProgress
 * then fills all four from two integers, so it needs CustomInit to have run first.
 */
using Talvitec.Jas.Client.Core.Components;

namespace Talvitec.Jas.Client.UI.Quests
{
    public sealed class GuiControllerQuestsProgressOverviewWidget : GuiControllerComponentBase<GuiModelComponentSubComponentContainer>
    {
		private ModelComponentText _currentProgress;
		private ModelComponentText _totalProgress;
		private ModelComponentFloat _progress;
		private ModelComponentBool _isCompleted;

		protected override void CustomInit()
		{
			base.CustomInit();
			var containerModel = Model.ComponentContainer.Value;
			_currentProgress = containerModel.RegistryComponent("currentProgress", new ModelComponentText());
			_totalProgress = containerModel.RegistryComponent("totalProgress", new ModelComponentText());
			_progress = containerModel.RegistryComponent("progress", new ModelComponentFloat());
			_isCompleted = containerModel.RegistryComponent("isCompleted", new ModelComponentBool());
		}

		public void SetProgress(int currentProgress, int totalProgress)
		{
			_currentProgress.Text.Value = currentProgress.ToString();
			_totalProgress.Text.Value = totalProgress.ToString();
			// For 3 of 4 the ratio is 0.75. A total of zero gives 0 instead of dividing by zero.
			// The ratio is not clamped, so 5 of 4 gives 1.25.
			_progress.Value.Value = totalProgress == 0 ? 0 : (float)currentProgress / totalProgress;
			// Requires a positive total, so 0 of 0 is not counted as completed even though 0 >= 0.
			_isCompleted.Value.Value = currentProgress >= totalProgress && totalProgress > 0;
		}
    }
}
