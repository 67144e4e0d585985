/*
 * Sets up Unity IAP with one non-consumable "removeads" product and a consumable product for each
 * coinPacks entry, and keeps one instance across scenes. BuyProductID works only after the store
 * has called OnInitialized; before that, or if init failed, it only logs. ProcessPurchase then
 * saves removeads to PlayerPrefs or credits the matching pack's coins through
 * ItemShopControl.AddCoin.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases: "removeads" and the coin packs. Kept across scene loads.
/// </summary>
public class IapControl : MonoBehaviour, IStoreListener
{
    public static IapControl Instance;

    // Same packs as ShopControl.itembaseIAP.
    public ItemBase[] coinPacks;

    IStoreController storeController;
    IExtensionProvider storeExtensions;

    private void Awake()
    {
        // A later copy destroys itself and returns before DontDestroyOnLoad, so Instance stays the
        // first one.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct("removeads", ProductType.NonConsumable);
        for (int i = 0; i < coinPacks.Length; i++)
        {
            builder.AddProduct(coinPacks[i].productId, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProductID(string productId)
    {
        if (storeController != null)
        {
            storeController.InitiatePurchase(storeController.products.WithID(productId));
        }
        else
        {
            Debug.Log("BuyProductID: store not initialized");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        if (id == "removeads")
        {
            PlayerPrefs.SetInt("removeads", 1);
        }
        else
        {
            for (int i = 0; i < coinPacks.Length; i++)
            {
                // Every matching entry is credited, so two packs sharing an id would pay twice; an
                // unknown id pays nothing.
                if (coinPacks[i].productId == id)
                {
                    ItemShopControl.AddCoin(coinPacks[i].coins);
                }
            }
        }
        // Complete lets the store finish the transaction at once, since the reward was already
        // granted synchronously above.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed: " + product.definition.id + " " + failureReason);
    }
}
