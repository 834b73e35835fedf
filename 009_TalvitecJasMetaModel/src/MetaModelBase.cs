/*
 * Base for meta models that may be built readonly. Mutators call EnsureNotReadonly to throw on
 * readonly instances. CacheIfReadonly memoizes computed values only for readonly instances, whose
 * data can't change, while mutable ones recompute on every call.
 */
namespace Talvitec.Jas.Meta.Model
{
    using System;
    public abstract class MetaModelBase
    {
        protected readonly bool Readonly;

        protected MetaModelBase(bool @readonly)
        {
            Readonly = @readonly;
        }

        protected void EnsureNotReadonly()
        {
            if (Readonly)
            {
                throw new InvalidOperationException($"Can't mutate readonly player (model={GetType().Name})");
            }
        }

        /// <summary>
        /// If f throws, nothing is cached and the next call runs f again.
        /// </summary>
        protected Func<T> CacheIfReadonly<T>(Func<T> f)
        {
            if (!Readonly)
            {
                return f;
            }

            var isCached = false;
            var cachedValue = default(T);

            return () =>
            {
                if (isCached)
                {
                    return cachedValue;
                }

                cachedValue = f();
                isCached = true;

                return cachedValue;
            };
        }
    }
}
