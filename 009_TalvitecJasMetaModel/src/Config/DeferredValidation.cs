/*
 * Holds validation callbacks queued during parsing and runs them later against a context that
 * holds the rewards config, the account progression and the weapon blueprints. Checks that depend
 * on those other config sections can therefore be registered while a section is parsed and run
 * once the context is built.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Config
{
    public class DeferredValidation
    {
        public delegate IEnumerable<Error> Validator(DeferredValidationContext context);

        /// <summary>
        /// The list keeps registration order and allows duplicates; each entry runs separately.
        /// </summary>
        private readonly List<Validator> _validators = new List<Validator>();

        public void Register(Validator validator)
        {
            _validators.Add(validator);
        }

        /// <summary>
        /// Every validator runs once, in registration order, and all the errors it yields are
        /// joined into one materialized list; an empty list means every check passed.
        /// </summary>
        public IReadOnlyList<Error> Execute(DeferredValidationContext context)
            => _validators.SelectMany(validator => validator(context)).ToList();
    }

    public class DeferredValidationContext
    {
        public readonly RewardsIntermediateConfig Rewards;
        public readonly AccountProgressionDescription AccountProgression;
        public readonly IReadOnlyList<Blueprint> Weapons;

        public DeferredValidationContext(
            RewardsIntermediateConfig rewards,
            AccountProgressionDescription accountProgression,
            IReadOnlyList<Blueprint> weapons)
        {
            Rewards = rewards;
            AccountProgression = accountProgression;
            Weapons = weapons;
        }
    }
}
