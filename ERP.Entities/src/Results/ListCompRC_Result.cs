/*
 * Carries one set of values as public auto-properties with no behavior. Here fecha and anulado are
 * nullable (DateTime? and bool?), so a filter such as !x.anulado does not compile as a bool
 * condition. x.anulado != true keeps instances whose anulado is null or false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class ListCompRC_Result
{
  public string tipo { get; set; }
  public string numero { get; set; }
  public int id { get; set; }
  public DateTime? fecha { get; set; }
  public string numexterno { get; set; }
  public string terceroID { get; set; }
  public string nomter { get; set; }
  public string nomcob { get; set; }
  public string observac { get; set; }
  public bool? anulado { get; set; }
  public string ciudad { get; set; }
  public decimal? vrtotal { get; set; }
  public decimal? caja { get; set; }
  public decimal? banco { get; set; }
  public decimal? cxc { get; set; }
  public decimal? anticipo { get; set; }
  public decimal? rete { get; set; }
  public decimal? otros { get; set; }
  public string tiponumero { get; set; }
  public string nomfpago { get; set; }
  public string chequenum { get; set; }
  /// <summary>
  /// fecha1 is a second DateTime?, independent of fecha; nothing here relates the two.
  /// </summary>
  public DateTime? fecha1 { get; set; }
  public int empresaID { get; set; }
  public string nomareadatos { get; set; }
  public int areadatosID { get; set; }
  public string ccostoID { get; set; }
}
