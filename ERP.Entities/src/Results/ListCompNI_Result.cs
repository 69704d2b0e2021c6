/*
 * Holds public auto-properties with no behavior. fecha, anulado, empresaID and areadatosID are
 * non-nullable. cantidad, vrunit, vrtotal and vrcosto accept null, and nothing here ties vrtotal
 * to cantidad or vrunit.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class ListCompNI_Result
{
  public string tipo { get; set; }
  public string numero { get; set; }
  public DateTime fecha { get; set; }
  public decimal? cantidad { get; set; }
  public decimal? vrunit { get; set; }
  public string articuloID { get; set; }
  public string nomart { get; set; }
  public decimal? vrtotal { get; set; }
  public bool anulado { get; set; }
  public decimal? vrcosto { get; set; }
  public int empresaID { get; set; }
  public string nomareadatos { get; set; }
  public int areadatosID { get; set; }
  public string ccostoID { get; set; }
  public string bodegaID { get; set; }
  public string nombodega { get; set; }
}
