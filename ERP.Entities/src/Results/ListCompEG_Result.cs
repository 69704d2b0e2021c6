/*
 * Carries one set of values as public auto-properties with no behavior. id, fecha, anulado,
 * empresaID and areadatosID cannot be null. The seven decimal amounts can, so totals across
 * instances need null handling, for example x.caja ?? 0, or LINQ's Sum over decimal?, which skips
 * nulls.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class ListCompEG_Result
{
  public string tipo { get; set; }
  public string numero { get; set; }
  public int id { get; set; }
  public DateTime fecha { get; set; }
  public string numexterno { get; set; }
  public string terceroID { get; set; }
  public string nomter { get; set; }
  public string observac { get; set; }
  public bool anulado { get; set; }
  public string ciudad { get; set; }
  public decimal? vrtotal { get; set; }
  public decimal? caja { get; set; }
  public decimal? banco { get; set; }
  public decimal? cxc { get; set; }
  public decimal? anticipo { get; set; }
  public decimal? rete { get; set; }
  public decimal? otros { get; set; }
  public int empresaID { get; set; }
  public string nomareadatos { get; set; }
  public int areadatosID { get; set; }
  public string ccostoID { get; set; }
}
