/*
 * A success-or-failure result carrying either a value or an error; reading the side that wasn't
 * set throws JasException. The default struct value has IsSuccess false, so its Error is
 * default(TError).
 */
using Talvitec.Jas.Shared.Exceptions;

namespace Talvitec.Jas.Shared
{
    public readonly struct Try<TValue, TError>
    {
        private readonly TValue _value;
        private readonly TError _error;
        public readonly bool IsSuccess;

        public static Try<TValue, TError> Success(TValue value)
            => new Try<TValue, TError>(value, default(TError), true);

        public static Try<TValue, TError> Fail(TError error)
            => new Try<TValue, TError>(default(TValue), error, false);

        private Try(TValue value, TError error, bool isSuccess)
        {
            this.IsSuccess = isSuccess;
            this._value = value;
            this._error = error;
        }

        public TValue Value => this.IsSuccess ?
            this._value : throw new JasException("Can't get value from failed attempt.");

        public TError Error => !this.IsSuccess ?
            this._error : throw new JasException("Can't get error from success attempt.");
    }
}
