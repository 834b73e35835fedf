// Stand-in for UnityEngine.Purchasing.ProductDefinition: the store id of a product.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }
    }
}
