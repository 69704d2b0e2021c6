/*
 * Holds public auto-properties with no computation, so no relation among its decimal amounts is
 * enforced here. id, fecha, anulado, areadatosID and empresaID are non-nullable and default to 0,
 * DateTime.MinValue or false when unset.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class ListComp_Result
{
  public string tipo { get; set; }
  public string numero { get; set; }
  public DateTime fecha { get; set; }
  public string terceroID { get; set; }
  public string nomter { get; set; }
  public decimal? vrsubtotal { get; set; }
  public decimal? vriva { get; set; }
  public decimal? vrretef { get; set; }
  public decimal? vrretecree { get; set; }
  public decimal? vrtotal { get; set; }
  public decimal? vrretei { get; set; }
  public decimal? vrreteic { get; set; }
  public string numexterno { get; set; }
  public string observac { get; set; }
  public bool anulado { get; set; }
  public decimal? vripocon { get; set; }
  public decimal? vrbomberil { get; set; }
  public decimal? vrdto { get; set; }
  public decimal? vrexcento { get; set; }
  public decimal? vrgravado { get; set; }
  public string tdr { get; set; }
  public string numdocr { get; set; }
  public string nomven { get; set; }
  public string ciudad { get; set; }
  public int id { get; set; }
  public string nomareadatos { get; set; }
  public int areadatosID { get; set; }
  /// <summary>
  /// fechaven is a string, not a DateTime, so comparing or sorting by it works on text. For
  /// example, "10/01" orders before "9/01" under ordinal comparison. Any date format comes from the
  /// code that fills it.
  /// </summary>
  public string fechaven { get; set; }
  public string nomdoc { get; set; }
  public int empresaID { get; set; }
  public string ccostoID { get; set; }
  public string bodegaID { get; set; }
  public string nombodega { get; set; }
}
