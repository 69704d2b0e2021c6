/*
 * Holds one wide, flat record with no methods or validation. Each member is a public
 * auto-property, so callers fill it by assignment or an object initializer. Nothing links one
 * property to another. Every value-type member is nullable, so an unset field reads as null rather
 * than zero.
 */
namespace ERP.Entities.Results;

public class RecordVentas_Result {
   public int? It { get; set; }
   public string? uno { get; set; }
   public string? dos { get; set; }
   public string? tres { get; set; }
   public string? clienteID { get; set; }
   public string? vendedorID { get; set; }
   public string? marcaID { get; set; }
   public string? grupoID { get; set; }
   public string? lineaID { get; set; }
   public string? bodegaID { get; set; }
   public string? ccostoID { get; set; }
   public string? tipodocID { get; set; }
   public string? articuloID { get; set; }
   public string? nomciudad { get; set; }
   public string? ciudadID { get; set; }
   public string? zonaID { get; set; }
   public string? tarivaID { get; set; }
   public string? articulo { get; set; }
   /// <summary>
   /// The decimal amounts use lifted arithmetic. With valores 100 and vriva null, valores + vriva
   /// is null rather than 100, so a total over rows drops any row with a missing part unless nulls
   /// are coalesced.
   /// </summary>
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
   public decimal? pRent { get; set; }
   public decimal? pUti { get; set; }
   public string? comodin { get; set; }
   public string? nomvendedor { get; set; }
   public string? nomcliente { get; set; }
   public string? ubica { get; set; }
   /// <summary>
   /// A bool? has three states. When restriccion is null, restriccion == true is false but
   /// restriccion != false is true.
   /// </summary>
   public bool? restriccion { get; set; }
   public string? nommarca { get; set; }
   public string? nomgrupo { get; set; }
   public string? nomlinea { get; set; }
   public string? nomzona { get; set; }
   public string? comprobante { get; set; }
   public DateTime? fecha { get; set; }
   public string? nomgrupopadre { get; set; }
   public string? presentacion { get; set; }
   /// <summary>
   /// Dia through DiaDelAño are separate settable ints. No code here derives them from fecha, so
   /// they stay null unless assigned and can disagree with it.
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
   public decimal? piva { get; set; }
   public string? clientepadreID { get; set; }
   public string? nomclientepadre { get; set; }
   public int? empresaID { get; set; }
   public string? tipoarticulo { get; set; }
   public decimal? costologistico { get; set; }
   public decimal? costoxkilo { get; set; }
   public string? codgrupoter { get; set; }
   public string? nomgrupoter { get; set; }
   public string? barrio { get; set; }
   public string? nombodega { get; set; }
   public string? nomccosto { get; set; }
   public string? refprovee { get; set; }
   public string? grupopadreID { get; set; }
   public string? grupoterID { get; set; }
}
