/*
 * Holds one flat row with the same property names and types as ResumenVentasWPBoni_Result, and no
 * behavior. Neither type derives from the other, so an instance of one cannot be assigned to the
 * other without copying each property.
 */
namespace ERP.Entities.Results;

public class ResumenVentasWPDto_Result {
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
   public decimal piva { get; set; }
   public decimal? vriva { get; set; }
   public decimal? pdto { get; set; }
   public decimal? vrdto { get; set; }
   public decimal? vrtotal { get; set; }
   public string? nomart { get; set; }
   public int empresaID { get; set; }
}
