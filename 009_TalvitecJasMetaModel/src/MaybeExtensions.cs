/*
 * Adds an unwrapping Get to Maybe that returns the held value, or throws InvalidOperationException
 * when the Maybe is None.
 */
namespace Talvitec.Jas.Meta.Model
{
    using System;
    using Talvitec.Meta.Engine.Core.Commons;

    public static class MaybeExtensions
    {
        public static T Get<T>(this Maybe<T> maybe)
        {
            if (maybe.TryGet(out var value))
            {
                return value;
            }

            throw new InvalidOperationException("Expected that value exist but None was found.");
        }
    }
}
