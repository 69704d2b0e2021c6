/*
 * Holds one wide, flat row of identifiers, names, paired quantities and values, prices and dates,
 * with no methods. Every member is a public auto-property, and none is computed from another. Only
 * empresaID and areadatosID are non-nullable; they read 0 when unset, while every other member
 * reads null.
 */
namespace ERP.Entities.Results;

public class RotacionInven_Result {
   public string? articuloID { get; set; }
   public string? nombrepres { get; set; }
   public string? lineaID { get; set; }
   public string? marcaID { get; set; }
   public string? grupoID { get; set; }
   public string? nomart { get; set; }
   public string? bodegaID { get; set; }
   public decimal? CantidadI { get; set; }
   public decimal? VrCostoTotalI { get; set; }
   public decimal? mCantidad { get; set; }
   public decimal? Cantidad { get; set; }
   public decimal? Cant_VtaNeta { get; set; }
   public decimal? PromVta { get; set; }
   /// <summary>
   /// RotDia, Rotacion, RotaDia and RotaMes are stored values, not computed ones. If a caller
   /// divides by one of these nullable decimals, a null divisor yields null, but a zero divisor
   /// throws DivideByZeroException.
   /// </summary>
   public decimal? RotDia { get; set; }
   /// <summary>
   /// From Cant_AB through Valor_OT, each suffix appears as a Cant and Valor pair, with E and S
   /// variants for NI and NT. Every pair consists of independent properties, so nothing keeps a
   /// quantity and its value consistent.
   /// </summary>
   public decimal? Cant_AB { get; set; }
   public decimal? Valor_AB { get; set; }
   public decimal? Cant_AD { get; set; }
   public decimal? Valor_AD { get; set; }
   public decimal? Cant_FC { get; set; }
   public decimal? Valor_FC { get; set; }
   public decimal? Cant_DC { get; set; }
   public decimal? Valor_DC { get; set; }
   public decimal? Cant_FV { get; set; }
   public decimal? Valor_FV { get; set; }
   public decimal? Cant_DV { get; set; }
   public decimal? Valor_DV { get; set; }
   /// <summary>
   /// CantE_NI, CantS_NI and Cant_NI are three separate properties. No code here combines the first
   /// two into the third.
   /// </summary>
   public decimal? CantE_NI { get; set; }
   public decimal? ValorE_NI { get; set; }
   public decimal? CantS_NI { get; set; }
   public decimal? ValorS_NI { get; set; }
   public decimal? Cant_NI { get; set; }
   public decimal? Valor_NI { get; set; }
   public decimal? CantE_NT { get; set; }
   public decimal? ValorE_NT { get; set; }
   public decimal? CantS_NT { get; set; }
   public decimal? ValorS_NT { get; set; }
   public decimal? Cant_NT { get; set; }
   public decimal? Valor_NT { get; set; }
   public decimal? Cant_SC { get; set; }
   public decimal? Valor_SC { get; set; }
   public decimal? Cant_FR { get; set; }
   public decimal? Valor_FR { get; set; }
   public decimal? Cant_SR { get; set; }
   public decimal? Valor_SR { get; set; }
   public decimal? Cant_DR { get; set; }
   public decimal? Valor_DR { get; set; }
   public decimal? Cant_OT { get; set; }
   public decimal? Valor_OT { get; set; }
   public decimal? mVrCostoTotal { get; set; }
   public decimal? VrCostoTotal { get; set; }
   public decimal? VrCostoVtaNeto { get; set; }
   public decimal? Rotacion { get; set; }
   public decimal? RotaDia { get; set; }
    public decimal? RotaMes { get; set; }
    public decimal? vrPrecio { get; set; }
	public decimal? vrPreciomiva { get; set; }
	public string? nomlistprecio { get; set; }
	public string? nomgrupo { get; set; }
	public string? nomlinea { get; set; }
	public int empresaID { get; set; }
	public int areadatosID { get; set; }
	public string? nomareadatos { get; set; }
	public string? nombod { get; set; }
   public string? nommarca { get; set; }
   public decimal? saldoCantidadFinal { get; set; }
   public decimal? vrcostoTotalFinal { get; set; }
   public decimal? ultcosto { get; set; }
   public decimal? ultimocosto { get; set; }
   public decimal? vrCostoPromedioEmpresa { get; set; }
   /// <summary>
   /// System.DateTime? is the same type as DateTime?, so both dates stay null until assigned.
   /// </summary>
   public System.DateTime? FechaUltimoTraslado { get; set; }
   public System.DateTime? FechaUltimaCompra { get; set; }
   public decimal? VrPromediadoCostoFinal { get; set; }
   public decimal? VrCostoVentaNetaAnterior { get; set; }
   public decimal? CantVentaNetaAnterior { get; set; }
   public string? proveedorID { get; set; }
   public decimal? VrEntradasPeriodo { get; set; }
   public decimal? VrSalidasPeriodo { get; set; }
   public decimal? CantEntradasPeriodo { get; set; }
   public decimal? CantSalidasPeriodo { get; set; }
   public string? nomprov { get; set; }
}
