/*
 * Plain result row that holds precio beside PrecioNuevo and preciomiva beside PreciomivaNuevo as
 * separate settable decimals. Nothing here computes the new values or keeps the pairs in step.
 */
namespace ERP.Entities.Results
{
    public class PreciosArticulo_Result
    {
        public string? articuloID { get; set; }
        public int precioID { get; set; }
        public string? detalle { get; set; }
        public string? NomPresPorPrecio { get; set; }
        public int? factorpres { get; set; }
        public string? NomListPrecio { get; set; }
        public decimal precio { get; set; }
        public decimal PrecioNuevo { get; set; }
        public decimal preciomiva { get; set; }
        public decimal PreciomivaNuevo { get; set; }
        /// <summary>
        /// espos is a plain bool, but act below is bool?, so act can also be unset.
        /// </summary>
        public bool espos { get; set; }
        public decimal pUtilidad { get; set; }
        public string? listprecioID { get; set; }
        public int? presentacionID { get; set; }
        public string? NomLinea { get; set; }
        public string? NomTariva { get; set; }
        public decimal piva { get; set; }
        public decimal impoconsumo { get; set; }
        public string? NomGrupo { get; set; }
        public DateTime? UltimoCompraProveedor { get; set; }
        public string? NomProveedor { get; set; }
        /// <summary>
        /// costoB and SaldoCant are nullable, while the price members above are not, so the price
        /// members read 0 when unassigned but these two read null.
        /// </summary>
        public decimal? costoB { get; set; }
        public decimal? SaldoCant { get; set; }
        public bool? act { get; set; }
        public int empresaID { get; set; }
    }
}
