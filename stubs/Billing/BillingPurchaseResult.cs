// Stand-in for a store billing SDK's purchase answer (not a real store).
namespace BillingSdk
{
    public class BillingPurchaseResult
    {
        public BillingPurchaseResult(string productId, bool isPaid, string transactionId)
        {
            ProductId = productId;
            IsPaid = isPaid;
            TransactionId = transactionId;
        }

        public string ProductId { get; }
        public bool IsPaid { get; }
        public string TransactionId { get; }
    }
}
