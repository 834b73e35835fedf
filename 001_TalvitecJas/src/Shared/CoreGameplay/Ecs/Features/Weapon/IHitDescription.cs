/*
 * List of rule hit-mask descriptions plus a common integer mask.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    public interface IHitDescription {
        List<RuleHitMaskDescription> Rules { get; }
        int CommonMask { get; }
    }
}
