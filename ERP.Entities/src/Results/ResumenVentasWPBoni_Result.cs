/*
 * Holds one flat row of text fields, a quantity and amounts, with no logic. Its property names and
 * types match ResumenVentasWPDto_Result exactly, yet the two types are unrelated.
 */
namespace ERP.Entities.Results;

public class ResumenVentasWPBoni_Result {
   public int? año { get; set; }
   public int? mes { get; set; }
   public string? nombremes { get; set; }
   public string? nomter { get; set; }
   public string? terceroID { get; set; }
   public string? tipo { get; set; }
   public string? numero { get; set; }
   public string? articuloID { get; set; }
   public string? articulo { get; set; }
   public string? nomtipodoc { get; set; }
   public decimal? cantidad { get; set; }
   /// <summary>
   /// piva is non-nullable, unlike vriva and pdto, so an unset piva reads as 0 rather than null.
   /// </summary>
   public decimal piva { get; set; }
   public decimal? vriva { get; set; }
   public decimal? pdto { get; set; }
   public decimal? vrdto { get; set; }
   public decimal? vrtotal { get; set; }
   public string? nomart { get; set; }
   public int empresaID { get; set; }
}
