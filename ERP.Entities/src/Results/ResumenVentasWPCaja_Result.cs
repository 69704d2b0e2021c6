/*
 * Holds one flat row of document fields and nullable decimal amounts with no logic. empresaID is
 * its only non-nullable member.
 */
namespace ERP.Entities.Results;

public class ResumenVentasWPCaja_Result {
   public int? año { get; set; }
   public int? mes { get; set; }
   public string? nombremes { get; set; }
   public string? tipo { get; set; }
   public string? numero { get; set; }
   public string? nomtipodoc { get; set; }
   public string? nomter { get; set; }
   public decimal? cxc { get; set; }
   public decimal? anticipo { get; set; }
   public decimal? dto { get; set; }
   public decimal? rete { get; set; }
   public decimal? rete2 { get; set; }
   public decimal? retefte { get; set; }
   public decimal? reteiva { get; set; }
   public decimal? reteica { get; set; }
   public decimal? retecree { get; set; }
   public string? docrela { get; set; }
   /// <summary>
   /// cuentaID is int? here, while ResumenVentasWPContab_Result declares cuentaID as string?, so
   /// values need conversion to pass between the two.
   /// </summary>
   public int? cuentaID { get; set; }
   public int empresaID { get; set; }
}
