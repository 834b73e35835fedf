/*
 * Base class for the typed bundle views. It keeps one reader and, when built from a mutable
 * Bundle, the same object as the writer. Subclasses read with Get and Find and write with Set and
 * Remove. Any write on a snapshot-backed instance throws MetaEngineException with the concrete
 * class name.
 */
using System;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.Meta {
    public abstract class StrongBundle {
        private readonly IBundleValueProvider _read;
        private readonly Bundle? _write;

        protected StrongBundle(Bundle bundle) {
            _write = bundle;
            _read = bundle;
        }

        protected StrongBundle(BundleSnapshot bundle) {
            _write = null;
            _read = bundle;
        }

        protected BundleValue Get(BundleKey key) {
            return _read.Get(key);
        }

        protected Maybe<BundleValue> Find(BundleKey key) {
            return _read.Find(key);
        }

        /// <summary>
        /// An existing value is returned without calling f. Otherwise f runs once, and its result
        /// is stored and returned. On a read-only instance with the key missing, f still runs
        /// before Set throws.
        /// </summary>
        protected BundleValue GetOrAdd(BundleKey key, Func<BundleValue> f) {
            if (_read.TryGet(key, out BundleValue existingBundleValue)) return existingBundleValue;
            BundleValue newBundleValue = f();
            Set(key, newBundleValue);
            return newBundleValue;
        }

        protected void Set(BundleKey key, BundleValue value) {
            if (_write == null) throw new MetaEngineException(GetType().Name + " is readonly");
            _write.Set(key, value);
        }

        /// <summary>
        /// None maps to removal, so optional properties never store an empty marker.
        /// </summary>
        protected void Set(BundleKey key, Maybe<BundleValue> valueOpt) {
            if (valueOpt.TryGet(out BundleValue value)) Set(key, value);
            else Remove(key);
        }

        protected void Remove(BundleKey key) {
            if (_write == null) throw new MetaEngineException(GetType().Name + " is readonly");
            _write.Remove(key);
        }

        /// <summary>
        /// A snapshot-backed instance returns the snapshot it was built on, which is why the cast
        /// holds; a mutable instance creates a new snapshot on each call.
        /// </summary>
        public BundleSnapshot AsBundleSnapshot() {
            return _write == null ? (BundleSnapshot)_read : _write.CreateSnapshot();
        }
    }
}
