/*
 * Carries one set of values as public auto-properties with no behavior. empresaID and areadatosID
 * are non-nullable ints that default to 0. fecha and all eight decimal amounts accept null, so
 * arithmetic on them returns null if any operand is null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class InventSaldosInventario_Result
{
  public int empresaID { get; set; }
  public int areadatosID { get; set; }
  public DateTime? fecha { get; set; }
  public string articuloID { get; set; }
  public string bodegaID { get; set; }
  public decimal? saldovrcostoant { get; set; }
  public decimal? entradavrcosto { get; set; }
  public decimal? salidavrcosto { get; set; }
  public decimal? saldovrcosto { get; set; }
  public decimal? sandocantidadant { get; set; }
  public decimal? entradacantidad { get; set; }
  public decimal? salidacantidad { get; set; }
  public decimal? saldocantidad { get; set; }
  public string nombodega { get; set; }
}
