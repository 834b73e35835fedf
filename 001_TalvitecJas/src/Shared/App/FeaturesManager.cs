/*
 * Answers feature-flag queries from the current client environment settings.
 */
using Talvitec.Jas.Client.Settings;

namespace Talvitec.Jas.Shared.App
{
	public sealed class FeaturesManager : IFeaturesManager
	{
		private readonly CurrentClientEnvironmentSettings _environmentSettings;
		
		public FeaturesManager(CurrentClientEnvironmentSettings environmentSettings)
		{
			_environmentSettings = environmentSettings;
		}
		
		public bool IsFeatureEnabled(string feature)
		{
			// Disabled wins: a feature that the settings list as both enabled and disabled reports
			// false.
			return !IsFeatureDisabled(feature) && _environmentSettings.IsFeatureEnabled(feature);
		}

		public bool IsFeatureDisabled(string feature)
		{
			return _environmentSettings.IsFeatureDisabled(feature);
		}
	}
}
