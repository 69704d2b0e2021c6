/*
 * Pairs a purchase-order ID with an external number and an optional invoice date, with no logic.
 */
using System;

namespace ERP.Entities.Results.Purchase
{
    public class OrdenCompraIdNumExterno
    {
        public int OrdenCompraID { get; set; }
        public string NumExterno { get; set; }
        public DateTime? FechaFactura { get; set; }
    }
}
