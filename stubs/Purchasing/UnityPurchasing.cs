// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in that answers unpaid unless a test sets StoreStandIn.paid.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Host-facing switch of the billing stand-in. Only tests set it; it is cleared on reset.
    /// </summary>
    public static class StoreStandIn
    {
        public static bool paid;

        static StoreStandIn()
        {
            Host.OnReset(Reset);
        }

        internal static void Reset()
        {
            paid = false;
        }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product(new ProductDefinition(id, type)));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Initialization succeeds: OnInitialized comes on a later frame.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener, builder.products);
            Host.Later(() => listener.OnInitialized(store, store));
        }
    }

    class StandInStore : IStoreController, IExtensionProvider
    {
        IStoreListener listener;

        public ProductCollection products { get; private set; }

        public StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        /// <summary>
        /// The answer comes on a later frame: unpaid (OnPurchaseFailed) unless StoreStandIn.paid.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            Host.Later(() =>
            {
                if (StoreStandIn.paid)
                {
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }
    }
}
