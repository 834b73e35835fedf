namespace Talvitec.Meta.Engine.Core.Commons
{
    /// <summary>
    /// A successful model waiting for its error type; see Validated.Success.
    /// </summary>
    public readonly struct ValidatedSuccess<TModel>
    {
        public readonly TModel Model;

        public ValidatedSuccess(TModel model)
        {
            Model = model;
        }
    }
}
