/*
 * Holds one flat row of period, party, document and amount fields with no logic. id and empresaID
 * are plain ints and read 0 when unset.
 */
namespace ERP.Entities.Results;

public class ResumenVentasWP_Result {
   public int? año { get; set; }
   public int? mes { get; set; }
   public decimal? vrtotal { get; set; }
   public decimal? vrdevol { get; set; }
   public decimal? vrdto { get; set; }
   public string? nombremes { get; set; }
   public string? nomter { get; set; }
   public string? terceroID { get; set; }
   public string? tipo { get; set; }
   public string? numero { get; set; }
   public string? observac { get; set; }
   /// <summary>
   /// fecha is a non-nullable DateTime, so an instance that never assigns it holds
   /// DateTime.MinValue. logfecreo is nullable and holds null instead.
   /// </summary>
   public DateTime fecha { get; set; }
   public string? clasedoc { get; set; }
   public DateTime? logfecreo { get; set; }
   public int id { get; set; }
   public decimal? vrretenciones { get; set; }
   public string? nomclasedoc { get; set; }
   public string? nomfpago { get; set; }
   public int empresaID { get; set; }
}
