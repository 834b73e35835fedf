/*
 * String-keyed bag of boxed values. Dispose clears it and locks it so that Add and Get throw,
 * while Reset clears it and unlocks it for reuse. Add overwrites an existing key. Get casts the
 * stored object, so a missing key throws KeyNotFoundException and a wrong type throws
 * InvalidCastException.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    public class InfluenceParams : IDisposable
    {
        private readonly Dictionary<string, object> _data = new Dictionary<string, object>();
        private bool _disposed;

        public void Dispose()
        {
            _data.Clear();
            _disposed = true;
        }

        public void Reset()
        {
            _data.Clear();
            _disposed = false;
        }

        public void Add(string key, object value)
        {
            if (_disposed)
            {
                throw new Exception($"{this}. Params is disposed");
            }

            _data[key] = value;
        }

        public T Get<T>(string key)
        {
            if (_disposed)
            {
                throw new Exception($"{this}. Params is disposed");
            }

            return (T) _data[key];
        }
    }
}
