/*
 * Reads and writes the entries of one of two stores: an item found by id in an ItemsCollection, or
 * a nested bundle stored under a key of another LazyBundle. Reads never create anything and report
 * a miss while the store does not exist yet. The first Set creates the store, either a new item
 * with that id or a new Bundle attached to the root, and attaching it may in turn create the
 * root's item. The store is looked up once in the constructor and kept afterwards.
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Utils
{
    /// <summary>
    /// Используется когда что-то поменялось в <see cref="Bundle"/> и нужно об этом сообщить всем, кто на него ссылается.
    /// </summary>
    public class LazyBundle : IBundleValueProvider
    {
        private readonly ItemsCollection _items;
        private readonly ItemId _itemId;
        private Item _item;
        
        private readonly LazyBundle _rootBundle;
        private readonly BundleKey _rootBundleKey;
        private Bundle _bundle;

        public LazyBundle(ItemsCollection items, ItemId itemId)
        {
            _items = items;
            _itemId = itemId;
            _item = _items.FindById(itemId).GetOrElse(null as Item);
        }

        public LazyBundle(LazyBundle rootBundle, BundleKey rootBundleKey)
        {
            _rootBundle = rootBundle;
            _rootBundleKey = rootBundleKey;
            _bundle = rootBundle.TryGetAsBundle(rootBundleKey, out Bundle b) ? b : null;
        }

        public BundleValue this[BundleKey key]
        {
            get => this.Get(key);
            set => Set(key, value);
        }

        public bool TryGet(BundleKey key, out BundleValue value)
        {
            if (_item != null)
            {
                return _item.TryGet(key, out value);
            }
            
            if (_bundle != null)
            {
                return _bundle.TryGet(key, out value);
            }

            value = null;
            return false;
        }
        
        public void Set(BundleKey key, BundleValue value)
        {
            // Only the item-backed constructor sets _items, so in practice this branch and the
            // root branch below do not both run.
            if (_items != null)
            {
                if (_item == null)
                {
                    _item = _items.New(_itemId.AsString());
                }
                
                _item[key] = value;
            }

            if (_rootBundle != null)
            {
                if (_bundle == null)
                {
                    _bundle = new Bundle();
                    // The new bundle is attached to the root under _rootBundleKey before the first
                    // key is written into it.
                    _rootBundle[_rootBundleKey] = _bundle;
                }
                
                _bundle[key] = value;
            }
        }

        /// <summary>
        /// Removal never creates a store and returns false when none exists.
        /// </summary>
        public bool Remove(BundleKey key)
        {
            if (_item != null)
            {
                return _item.Remove(key);
            }

            return _bundle != null && _bundle.Remove(key);
        }
    }
}
