/*
 * Pairs two keys with a decimal? value that reads as null, not 0, when nothing was assigned to it.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class InventCostoPromedioArticulo_Result
{
  public int empresaID { get; set; }
  public string articuloID { get; set; }
  public decimal? CostoPromedio { get; set; }
}
