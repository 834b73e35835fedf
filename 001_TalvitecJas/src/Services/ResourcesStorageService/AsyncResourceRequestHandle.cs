/*
 * Carries the result of an asynchronous resource load through a one-way state change. Complete or
 * Failed is accepted only while Status is Loading, and either one throws if called again
 * afterwards. Value can be read only after Complete has set Success.
 */
using System;
using Talvitec.Jas.Shared.ResourceSystem;
using LoadingStatus = Talvitec.Jas.Shared.ResourceSystem.LoadingStatus;

namespace Services.ResourcesStorageService
{
    public class AsyncResourceRequestHandle<T> : IAsyncResourceRequestHandle<T>, ICommonResourceRequestHandle, IResourceHolder
    {
        private T _value;
        public LoadingStatus Status { get; private set; }
        public int Id { get; }

        public T Value
        {
            get
            {
                // Also throws when the load failed, not only while it is still running.
                if (Status != LoadingStatus.Success)
                {
                    throw new InvalidOperationException("Can't get value. Loading process isn't finished");
                }

                return _value;
            }
        }

        public AsyncResourceRequestHandle(int id)
        {
            Id = id;
        }

        public void Complete(T value)
        {
            if (Status != LoadingStatus.Loading)
            {
                throw new Exception($"{this}. Can be call only '{LoadingStatus.Loading}' state");
            }

            // The value is stored before the status flips, so Value never sees Success with an
            // unset value.
            _value = value;
            Status = LoadingStatus.Success;
        }

        public void Failed()
        {
            if (Status != LoadingStatus.Loading)
            {
                throw new Exception($"{this}. Can be call only '{LoadingStatus.Loading}' state");
            }

            Status = LoadingStatus.Failed;
        }

        /// <summary>
        /// CommonValue reads through Value, so it throws under the same conditions.
        /// </summary>
        public object CommonValue => Value;
    }
}
