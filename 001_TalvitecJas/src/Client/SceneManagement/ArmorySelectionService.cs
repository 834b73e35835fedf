/*
 * Holds optional preselections. ArmoryHubScreenState applies PredefinedFaction before it opens an
 * armory shop.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.SceneManagement
{
  public sealed class ArmorySelectionService
  {
    public Maybe<Faction> PredefinedFaction { get; set; }
    public Maybe<string> PredefinedItemId { get; set; }
  }
}
