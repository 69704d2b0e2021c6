/*
 * Holds public auto-properties only, with no computation, so no relation among its decimal amounts
 * is enforced here; each holds only what the filling code assigns. id, fecha, anulado, empresaID
 * and areadatosID are non-nullable and default to 0, DateTime.MinValue or false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class ListCompFC_Result
{
  /// <summary>
  /// orden is a long?, the only 64-bit member here. Assigning it to an int needs an explicit cast,
  /// which loses the value for anything past int.MaxValue (2147483647).
  /// </summary>
  public long? orden { get; set; }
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
  public string ciudad { get; set; }
  public int id { get; set; }
  public string ctafpagoID { get; set; }
  public string nomcuenta { get; set; }
  public decimal? vrfpago { get; set; }
  public int empresaID { get; set; }
  public decimal? vrfletes { get; set; }
  public string nomareadatos { get; set; }
  public int areadatosID { get; set; }
  public string ccostoID { get; set; }
  public string bodegaID { get; set; }
  public string nombodega { get; set; }
}
