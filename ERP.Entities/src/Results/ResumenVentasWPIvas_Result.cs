/*
 * Holds one flat row with no logic that mixes nullable and plain numbers. vrtotal, vrdto, piva,
 * vrsubtotal and empresaID read 0 when unset. vriva, pdto, cantidad, año and mes read null.
 */
namespace ERP.Entities.Results;

public class ResumenVentasWPIvas_Result {
   public int? año { get; set; }
   public int? mes { get; set; }
   public decimal? vriva { get; set; }
   /// <summary>
   /// Because vriva is nullable, vrtotal + vriva has type decimal?. For example, 50 plus a null
   /// vriva gives null, not 50.
   /// </summary>
   public decimal vrtotal { get; set; }
   public decimal? pdto { get; set; }
   public decimal vrdto { get; set; }
   public string? nomart { get; set; }
   public string? nomter { get; set; }
   public string? terceroID1 { get; set; }
   public string? articuloID { get; set; }
   public decimal piva { get; set; }
   public decimal? cantidad { get; set; }
   public string? nombremes { get; set; }
   public string? tipo { get; set; }
   public string? numero { get; set; }
   public string? clasedoc { get; set; }
   public string? nomtipodoc { get; set; }
   public string? nomclasedoc { get; set; }
   public string? nomtar { get; set; }
   public decimal vrsubtotal { get; set; }
   public int empresaID { get; set; }
}
