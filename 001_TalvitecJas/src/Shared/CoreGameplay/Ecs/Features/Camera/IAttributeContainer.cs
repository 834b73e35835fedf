/*
 * Holds camera attributes by string id, along with a set of influences. AddInfluence returns an
 * integer id, and RequestRemoveInfluence takes that id later; Execute receives the frame's delta
 * time.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera {
    public interface IAttributeContainer {
        IEnumerable<ICameraInfluence> Influences { get; }

        TAttribute GetAttributeValue<TAttribute>(string id) where TAttribute : IAttribute;

        void SetAttributeValue<TAttribute>(string id, TAttribute attribute) where TAttribute : IAttribute;

        int AddInfluence(ICameraInfluence influence);

        void RequestRemoveInfluence(int influenceId);

        void Execute(float deltaTime);
    }
}
