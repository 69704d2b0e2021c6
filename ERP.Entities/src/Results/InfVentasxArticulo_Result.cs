/*
 * Holds six public properties, all nullable ints, decimals or strings, so each reads as null until
 * assigned; it has no behavior.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class InfVentasxArticulo_Result
{
  public int? ano { get; set; }
  public int? mes { get; set; }
  public string? nommes { get; set; }
  public decimal? vrtotal { get; set; }
  public decimal? costo { get; set; }
  public decimal? vrutilidad { get; set; }
}
