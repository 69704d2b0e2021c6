/*
 * Holds one flat row of period, document and account fields plus nullable decimals, with no logic.
 */
namespace ERP.Entities.Results;

public class ResumenVentasWPContab_Result {
   public int? año { get; set; }
   public int? mes { get; set; }
   public decimal? debito { get; set; }
   public decimal? credito { get; set; }
   public string? nombremes { get; set; }
   public string? tipo { get; set; }
   public string? numero { get; set; }
   public string? nomtipodoc { get; set; }
   public string? cuentaID { get; set; }
   public string? nomcuenta { get; set; }
   /// <summary>
   /// The @ prefix lets the keyword base serve as an identifier. Through reflection the property is
   /// named base, without the @.
   /// </summary>
   public decimal? @base { get; set; }
   public decimal? base2 { get; set; }
   public int empresaID { get; set; }
}
