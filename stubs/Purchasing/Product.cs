// Stand-in for Unity IAP (UnityEngine.Purchasing): products of the billing stand-in.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }

        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i].definition.id == id)
                {
                    return all[i];
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }
}
