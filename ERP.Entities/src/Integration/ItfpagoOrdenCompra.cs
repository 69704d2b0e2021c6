/*
 * Represents one payment line of a purchase order: the payment method code and the amount paid.
 * id, documentID and num are flagged read-only.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace ERP.Entities.Integration
{
    public class ItfpagoOrdenCompra
    {
        [ReadOnlyAttribute(true)]
        public int id { get; set; }
        [ReadOnlyAttribute(true)]
        public int documentID { get; set; }
        [ReadOnlyAttribute(true)]
        public string num { get; set; }
        [Required]
        public string fpagoID { get; set; }
        [Required]
        public decimal vrpago { get; set; }
    }
}
