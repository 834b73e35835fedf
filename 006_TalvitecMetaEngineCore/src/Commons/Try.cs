/*
 * Holds either a value or an exception, and success means the exception is null. Value throws on a
 * failed instance and Exception throws on a successful one, so callers check IsSuccess or IsFail
 * first. The static Try class lets the type argument be inferred, as in Try.Success(5).
 */
using System;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Commons
{
    public class Try<T>
    {
        readonly Exception _exception;
        readonly T _value;

        Try(Exception exception, T value)
        {
            _exception = exception;
            _value = value;
        }

        public bool IsSuccess => _exception == null;

        public bool IsFail => !IsSuccess;

        public T Value => IsFail
            ? throw new MetaEngineException($"Can't get value from failed try.")
            : _value;

        public Exception Exception => IsSuccess 
            ? throw new MetaEngineException($"Can't get exception from successful try.") 
            : _exception;

        public static Try<T> Success(T value)
        {
            return new Try<T>(exception: null, value);
        }

        public static Try<T> Fail(Exception exception)
        {
            // Passing a null exception here gives an instance that reports success.
            return new Try<T>(exception, value: default);
        }
    }

    public static class Try
    {
        public static Try<T> Success<T>(T value)
        {
            return Try<T>.Success(value);
        }

        public static Try<T> Fail<T>(Exception exception)
        {
            return Try<T>.Fail(exception);
        }
    }
}
