// Stand-in for a store billing SDK's product (not a real store).
namespace BillingSdk
{
    public class BillingProduct
    {
        public BillingProduct(string id, decimal price, string isoCurrencyCode)
        {
            Id = id;
            Price = price;
            IsoCurrencyCode = isoCurrencyCode;
        }

        public string Id { get; }
        public decimal Price { get; }
        public string IsoCurrencyCode { get; }
        public string LocalizedPriceString => $"{Price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)} {IsoCurrencyCode}";
    }
}
