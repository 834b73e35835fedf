/*
 * Base for rules that attach an end condition to a newly created influence entity.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public abstract class InfluenceDeactivationBehaviour : MonoBehaviour
    {
        public abstract void Setup(ClientContext context, ServerEntity serverAbility, ClientEntity clientAbility, ClientEntity influence);
    }
}
