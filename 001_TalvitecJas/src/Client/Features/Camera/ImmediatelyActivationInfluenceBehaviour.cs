/*
 * Activation rule that creates every configured influence at once when an ability is handled,
 * through the base class's shared creation path.
 */
namespace Talvitec.Jas.Client.Features.Camera
{
    public class ImmediatelyActivationInfluenceBehaviour : InfluenceActivationBehaviour
    {
        public override void Handle(Contexts contexts, ServerEntity serverAbility, ClientEntity clientAbility)
        {
            foreach (var influence in influences)
            {
                CreateInfluence(contexts.client, serverAbility, clientAbility, influence);
            }
        }
    }
}
