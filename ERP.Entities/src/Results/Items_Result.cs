/*
 * Carries one set of values as public auto-properties with no methods, so no total, unit value or
 * cost is computed here. Each amount is only what the filling code assigns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class Items_Result
{
  public bool anulado { get; set; }
  public string tipo { get; set; }
  public string numero { get; set; }
  public int? numero2 { get; set; }
  public DateTime fecha { get; set; }
  public string numexterno { get; set; }
  public decimal? cantidad { get; set; }
  public decimal? vrcosto { get; set; }
  public decimal? vrprecio { get; set; }
  public decimal? vrunit { get; set; }
  public decimal? vrtotal { get; set; }
  public decimal? vrcostototal { get; set; }
  public decimal? vriva { get; set; }
  public decimal? vrico { get; set; }
  public decimal? vricouni { get; set; }
  /// <summary>
  /// pdto is the only decimal here that cannot be null, so it reads 0 when unset while the other
  /// amounts read null.
  /// </summary>
  public decimal pdto { get; set; }
  public string terceroID { get; set; }
  public string ccostoID { get; set; }
  public string articuloID { get; set; }
  public string bodegaID { get; set; }
  public string detalle { get; set; }
  public int empresaID { get; set; }
  public string Tercero { get; set; }
  public string CentroCosto { get; set; }
  public string Articulo { get; set; }
  public string Bodega { get; set; }
}
