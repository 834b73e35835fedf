/*
 * Indexes products by id once, in the constructor, and answers lookups and enumeration from that
 * read-only dictionary. Lookup uses IapProductId's case-insensitive equality.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Meta.Model.Purchases
{
    public class IapProductsCollection : IEnumerable<IapProduct>
    {
        private readonly IReadOnlyDictionary<IapProductId, IapProduct> _products;

        public IapProductsCollection(IEnumerable<IapProduct> products)
        {
            // ToDictionary throws on duplicate keys, so two products whose ids differ only in case
            // make construction fail.
            _products = Ensure.NotNull(products, nameof(products)).ToDictionary(product => product.Id);
        }

        public IapProduct Get(IapProductId id)
        {
            Ensure.NotNull(id, nameof(id));
            // Get is Find followed by the Maybe's Get.
            return Find(id).Get();
        }

        public Maybe<IapProduct> Find(IapProductId id)
        {
            Ensure.NotNull(id, nameof(id));
            return Maybe.FindBy(_products, id);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IapProduct> GetEnumerator()
        {
            // Yields products in the dictionary's order, not in the input sequence's order.
            return _products.Values.GetEnumerator();
        }
    }
}
