/*
 * Plain result row made only of auto-properties, with no validation, constructor logic or computed
 * members, so each value is exactly what the filling code assigns.
 */
namespace ERP.Entities.Results
{
    public class PedProv_Result
    {
        public string? articuloID { get; set; }
        public string? nomarticulo { get; set; }
        public string? nommarca { get; set; }
        public string? nomlinea { get; set; }
        public string? nomgrupo { get; set; }
        public string? codbarra { get; set; }
        public decimal? Minimo { get; set; }
        public decimal? Maximo { get; set; }
        public decimal? SaldoCant { get; set; }
        public decimal? cantventaneta { get; set; }
        public string? bodegarotacionID { get; set; }
        public decimal? cantpromvta { get; set; }
        public decimal? cantidadpressugerida { get; set; }
        public decimal? cantidadpres { get; set; }
        /// <summary>
        /// empresaID is the only non-nullable member here, so when nothing assigns it, it reads 0
        /// rather than null.
        /// </summary>
        public int empresaID { get; set; }
        /// <summary>
        /// factorembalaje is int?, while the quantity members around it are decimal?.
        /// </summary>
        public int? factorembalaje { get; set; }
        public string? nombrepresembalaje { get; set; }
        public decimal? ultcostocompra { get; set; }
    }
}
