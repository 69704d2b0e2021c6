/*
 * Represents one payment line of a sales order, with the payment method code and amount.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace ERP.Entities.Integration
{
    public class ItfpagoPedidoVenta
    {
        public int id { get; set; }
        public int documentID { get; set; }
        /// <summary>
        /// The "0001" default is metadata only; a new instance still has num set to null until it
        /// is assigned.
        /// </summary>
        [DefaultValue("0001")]
        public string num { get; set; }
        [Required]
        public string fpagoID { get; set; }
        [Required]
        public decimal vrpago { get; set; }
    }
}
