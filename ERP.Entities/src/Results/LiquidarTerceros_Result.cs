/*
 * Holds public auto-properties only. Every value-type member (saldo, docrelaID, areadatosID and
 * empresaID) is nullable, so none of them falls back to 0 when unset, and the strings default to
 * null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class LiquidarTerceros_Result
{
  public string cuentaID { get; set; }
  public string terceroID { get; set; }
  public string ccostoID { get; set; }
  public decimal? saldo { get; set; }
  public string docrela { get; set; }
  public string nomter { get; set; }
  public string nomccosto { get; set; }
  public int? docrelaID { get; set; }
  public string cuotadocr { get; set; }
  public int? areadatosID { get; set; }
  public int? empresaID { get; set; }
}
