// Stand-in for UnityEngine.Purchasing.Product: a catalog product; it holds a receipt only once a purchase
// of it has succeeded.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; }

        public string receipt { get; internal set; }
    }
}
