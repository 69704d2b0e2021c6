/*
 * Holds one set of values as public auto-properties with no behavior. anulado, fecha and empresaID
 * are non-nullable and default to false, DateTime.MinValue and 0. numero2 and the five decimal
 * amounts accept null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class Itcontab2_Result
{
  public bool anulado { get; set; }
  public string tipo { get; set; }
  public string numero { get; set; }
  public int? numero2 { get; set; }
  public DateTime fecha { get; set; }
  public string numexterno { get; set; }
  public string cuentaID { get; set; }
  public decimal? cantidad { get; set; }
  public decimal? debito { get; set; }
  public decimal? credito { get; set; }
  public string terceroID { get; set; }
  public string ccostoID { get; set; }
  public string articuloID { get; set; }
  public string bodegaID { get; set; }
  /// <summary>
  /// The @ prefix lets the C# keyword base serve as a property name. Seen through reflection or
  /// serialization, the property's name is plain base.
  /// </summary>
  public decimal? @base { get; set; }
  public decimal? base2 { get; set; }
  public string detalle { get; set; }
  public int empresaID { get; set; }
  public string logusuario { get; set; }
  public string Bodega { get; set; }
  public string Tercero { get; set; }
  public string Articulo { get; set; }
  public string CentroCosto { get; set; }
  public string Cuenta { get; set; }
}
