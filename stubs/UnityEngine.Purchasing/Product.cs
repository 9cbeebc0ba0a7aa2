// Stand-in for Unity IAP's product types (UnityEngine.Purchasing): only the shapes the shop code reads; there is no store behind them.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        UserCancelled,
        PaymentDeclined,
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }

        public ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }
    }

    public class Product
    {
        public ProductMetadata metadata { get; private set; }

        public Product(ProductMetadata metadata)
        {
            this.metadata = metadata;
        }
    }
}
