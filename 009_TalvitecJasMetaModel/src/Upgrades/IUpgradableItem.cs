using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Upgrades
{
    /// <summary>
    /// Id is a plain string, unlike the ItemId used by the equipment interfaces.
    /// </summary>
    public interface IUpgradableItem
    {
        string Id { get; }

        UpgradableTrait UpgradableTrait { get; }

        /// <summary>
        /// Retrieves and returns the value of a specific item parameter from the origin config.
        /// </summary>
        /// <param name="parameterKey">The identifier key for the parameter we want to retrieve from the blueprint</param>
        /// <param name="parameterValue">The value of the parameter if found; otherwise, default(BundleValue)</param>
        /// <returns>True if the parameter is found and its value is successfully retrieved; otherwise, false</returns>
        bool TryGetOriginValueParameter(
            BundleKey parameterKey,
            out BundleValue parameterValue);
    }
}
