/*
 * A purchase to record: product, quantity, price, receipt and its signature.
 */
namespace Garvotor.Analytics.Data
{
    public class RevenueProperties
    {
        public string ProductId { get; set; }
        public int Quantity { get; set; }
        public double Price { get; set; }
        public string Receipt { get; set; }
        public string ReceiptSignature { get; set; }
    }
}
