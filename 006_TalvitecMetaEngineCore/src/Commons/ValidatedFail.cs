using System.Collections.Generic;

namespace Talvitec.Meta.Engine.Core.Commons
{
    /// <summary>
    /// Errors waiting for their model type; see Validated.Fail.
    /// </summary>
    public readonly struct ValidatedFail<TError>
    {
        public readonly IReadOnlyCollection<TError> Errors;

        public ValidatedFail(IReadOnlyCollection<TError> errors)
        {
            Errors = errors;
        }
    }
}
