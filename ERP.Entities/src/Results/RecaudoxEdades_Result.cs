/*
 * Plain result row in which vrtotal is nullable but vrivaFactura and vrtotalFactura are not, so
 * only those two read 0 when unassigned.
 */
namespace ERP.Entities.Results
{
    public class RecaudoxEdades_Result
    {
        public string? id { get; set; }
        public string? nomter { get; set; }
        public decimal? vrtotal { get; set; }
        public decimal vrivaFactura { get; set; }
        public decimal vrtotalFactura { get; set; }
        /// <summary>
        /// vrIvaPonderado and VrRecaudoAntesIva are stored values; no member here derives them from
        /// the factura totals.
        /// </summary>
        public decimal? vrIvaPonderado { get; set; }
        public decimal? VrRecaudoAntesIva { get; set; }
        public string? nomciu { get; set; }
        public string? nomzona { get; set; }
        public string? categoedad { get; set; }
        public string? nomven { get; set; }
        public string? vendedorID { get; set; }
        public string? Documento { get; set; }
        public string? DocAfecta { get; set; }
        public DateTime fecha { get; set; }
        public string? codven { get; set; }
        public int empresaID { get; set; }
    }
}
