using System.Collections.Generic;

namespace Talvitec.Meta.Engine.Core.Commons
{
    /// <summary>
    /// Success and Fail without type arguments: the result converts to the Validated that the
    /// caller returns.
    /// </summary>
    public static class Validated
    {
        public static ValidatedSuccess<TModel> Success<TModel>(TModel model)
        {
            return new ValidatedSuccess<TModel>(model);
        }

        public static ValidatedFail<TError> Fail<TError>(IReadOnlyCollection<TError> errors)
        {
            return new ValidatedFail<TError>(errors);
        }
    }
}
