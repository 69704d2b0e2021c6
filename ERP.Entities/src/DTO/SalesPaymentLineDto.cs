/*
 * One payment on a sale: method id, amount, Position and the int SalesHeaderId it belongs to.
 */
namespace ERP.Entities.DTO
{
    public class SalesPaymentLineDto
    {
        public int Id { get; set; }
        public int SalesHeaderId { get; set; }
        public int Position { get; set; }
        public string PaymentMethodId { get; set; }
        public decimal Amount { get; set; }
    }
}
