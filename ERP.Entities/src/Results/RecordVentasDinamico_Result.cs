/*
 * Plain result row in which every member is nullable. It holds identifiers, names, amounts and a
 * fecha with its calendar parts side by side, and no member is computed from another.
 */
namespace ERP.Entities.Results
{
    public class RecordVentasDinamico_Result
    {
        public string? It { get; set; }
        public string? clienteID { get; set; }
        public string? vendedorID { get; set; }
        public string? marcaID { get; set; }
        public string? grupoID { get; set; }
        public string? lineaID { get; set; }
        public string? bodegaID { get; set; }
        public string? ccostoID { get; set; }
        public string? tipodocID { get; set; }
        public string? articuloID { get; set; }
        public string? ciudadID { get; set; }
        public string? zonaID { get; set; }
        public string? tarivaID { get; set; }
        /// <summary>
        /// articulo is a separate string from articuloID; nothing here builds one from the other.
        /// </summary>
        public string? articulo { get; set; }
        public decimal? valores { get; set; }
        public decimal? vriva { get; set; }
        public decimal? cantidades { get; set; }
        public decimal? vrdto { get; set; }
        public decimal? bonifica { get; set; }
        public decimal? vrcosto { get; set; }
        public decimal? peso { get; set; }
        public decimal? cantdevol { get; set; }
        public decimal? vrdevol { get; set; }
        public decimal? vrutilidad { get; set; }
        /// <summary>
        /// pRent and pUti are stored like vrutilidad, not calculated from valores, vrcosto or
        /// vrdto.
        /// </summary>
        public decimal? pRent { get; set; }
        public decimal? pUti { get; set; }
        public string? comodin { get; set; }
        public string? nomvendedor { get; set; }
        public string? nomcliente { get; set; }
        public string? ubica { get; set; }
        public int? restriccion { get; set; }
        public string? nommarca { get; set; }
        public string? nomgrupo { get; set; }
        public string? nomlinea { get; set; }
        public string? nomzona { get; set; }
        public string? comprobante { get; set; }
        public DateTime? fecha { get; set; }
        public string? nomgrupopadre { get; set; }
        public string? presentacion { get; set; }
        /// <summary>
        /// Dia, Mes, Año, MesNombre, NombreDiaSemana, NumeroDiaSemana, Trimestre, SemanaDelAño and
        /// DiaDelAño are independent properties, not read from fecha. They can disagree with it or
        /// be set while fecha is null. Año, SemanaDelAño and DiaDelAño contain ñ, so code naming
        /// them must use that character.
        /// </summary>
        public int? Dia { get; set; }
        public int? Mes { get; set; }
        public int? Año { get; set; }
        public string? MesNombre { get; set; }
        public string? NombreDiaSemana { get; set; }
        public int? NumeroDiaSemana { get; set; }
        public int? Trimestre { get; set; }
        public int? SemanaDelAño { get; set; }
        public int? DiaDelAño { get; set; }
        public string? nomtariva { get; set; }
        /// <summary>
        /// piva sits beside tarivaID and nomtariva but is not derived from them here.
        /// </summary>
        public decimal? piva { get; set; }
        public string? clientepadreID { get; set; }
        public string? nomclientepadre { get; set; }
        public int? empresaID { get; set; }
        public string? tipoarticulo { get; set; }
    }
}
