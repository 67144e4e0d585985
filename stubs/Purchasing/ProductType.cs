// Stand-in for Unity IAP (UnityEngine.Purchasing): product and result types of the billing stand-in.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable, NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete, Pending
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }
}
