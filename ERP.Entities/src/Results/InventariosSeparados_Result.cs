/*
 * Holds eight public auto-properties with no behavior. id, cantidad and empresaID are non-nullable
 * and default to 0, while the strings default to null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class InventariosSeparados_Result
{
  public int id { get; set; }
  public string articuloID { get; set; }
  public string bodegaID { get; set; }
  public decimal cantidad { get; set; }
  public int empresaID { get; set; }
  public string nomart { get; set; }
  public string nombod { get; set; }
  public string nomemp { get; set; }
}
