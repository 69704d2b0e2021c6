/*
 * Leaf row of the compacto tree, stored in the lists of RecordVentasCompactoGrupos_Result; it has
 * no collections of its own and no logic.
 */
namespace ERP.Entities.Results
{
    public class RecordVentasCompactoMovimiento_Result
    {
        /// <summary>
        /// ano, mes, vendedorID and grupoID repeat members of the parent rows. The parent classes
        /// do not copy or check them, so a child can disagree with its parent.
        /// </summary>
        public int? ano { get; set; }
        public int? mes { get; set; }
        public string? vendedorID { get; set; }
        public string? grupoID { get; set; }
        public string? articuloID { get; set; }
        public string? bodegaID { get; set; }
        public string? ccostoID { get; set; }
        public string? tipoarticulo { get; set; }
        public string? refprovee { get; set; }
        public string? ubica { get; set; }
        public string? detalle { get; set; }
        public string? nombrepres { get; set; }
        public string? lineaID { get; set; }
        public string? marcaID { get; set; }
        public string? ciudadID { get; set; }
        public string? nomciudad { get; set; }
        public string? clienteID { get; set; }
        public string? nomcliente { get; set; }
        public string? grupopadre { get; set; }
        public string? nomgrupo { get; set; }
        public string? nomgrupopadre { get; set; }
        public string? nomlinea { get; set; }
        public string? nommarca { get; set; }
        public string? nomvendedor { get; set; }
        public string? zonaID { get; set; }
        public string? nomzona { get; set; }
        public string? nomclientepadre { get; set; }
        public string? clientepadreID { get; set; }
        public string? nomtariva { get; set; }
        public string? tarivaID { get; set; }
        /// <summary>
        /// piva is held next to tarivaID and nomtariva but is not looked up from them here.
        /// </summary>
        public decimal? piva { get; set; }
        /// <summary>
        /// empresaID and areadatosID are both int?; the Grupos parent has neither.
        /// </summary>
        public int? empresaID { get; set; }
        public int? areadatosID { get; set; }
        public string? nombodega { get; set; }
        public string? nomccosto { get; set; }
        public decimal? costoxkilo { get; set; }
        public string? grupoterID { get; set; }
        public string? nomgrupoter { get; set; }
        public decimal? vriva { get; set; }
        /// <summary>
        /// From cantidad to nomprov the members match RecordVentasCompactoGrupos_Result one for
        /// one. pRent and pUti are stored values, not computed from vrtotal, vrcostototal or
        /// vrutilidad.
        /// </summary>
        public decimal? cantidad { get; set; }
        public decimal? vrtotal { get; set; }
        public decimal? vrcostototal { get; set; }
        public decimal? vrdto { get; set; }
        public decimal? vrdevol { get; set; }
        public decimal? cantdevol { get; set; }
        public decimal? bonifica { get; set; }
        public decimal? pRent { get; set; }
        public decimal? pUti { get; set; }
        public decimal? vrutilidad { get; set; }
        public string? proveedorID { get; set; }
        public string? nomprov { get; set; }
    }
}
