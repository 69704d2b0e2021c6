namespace ERP.Entities.Results
{
    /// <summary>
    /// Clase para identificar la cantidad confirmada de los picking items de la orden de venta
    /// </summary>
    public class SalesOrderConfirmPickingItemResult
    {
        /// <summary>
        /// ID del itart
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// ID de documento de la orden de venta
        /// </summary>
        public int DocumentID { get; set; }

        /// <summary>
        /// Cantidad confirmada del item
        /// </summary>
        public decimal CantidadConfirmada { get; set; }
    }
}
