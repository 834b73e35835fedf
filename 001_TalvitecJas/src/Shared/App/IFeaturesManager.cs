/*
 * Checks feature flags by name, with separate enabled and disabled queries.
 */
namespace Talvitec.Jas.Shared.App
{
    public interface IFeaturesManager
    {
        bool IsFeatureEnabled(string feature);
        bool IsFeatureDisabled(string feature);
    }
}
