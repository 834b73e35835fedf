/*
 * Deactivation rule that marks the influence entity as an end-ability watcher; its other setup
 * arguments are unused.
 */
namespace Talvitec.Jas.Client.Features.Camera
{
    public class EndAbilityDeactivationBehaviour : InfluenceDeactivationBehaviour
    {
        public override void Setup(ClientContext context, ServerEntity serverAbility, ClientEntity clientAbility, ClientEntity influence)
        {
            influence.isEndAbilityWatcher = true;
        }
    }
}
