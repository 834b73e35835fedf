/*
 * View controller that adds nothing to ViewControllerBase and serves as the type searched for by
 * LocalEnvironmentObjectClientLoadSystem.
 */
using Talvitec.Jas.Shared.Hierarchy;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    public class LocalEnvironmentObject : ViewControllerBase
    {
    }
}
