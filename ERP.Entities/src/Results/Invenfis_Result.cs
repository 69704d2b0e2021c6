/*
 * Holds one set of values as public auto-properties with no methods. id, fecha, protejido and
 * empresaID cannot be null and default to 0, DateTime.MinValue or false. Among the dates, only
 * logfecreo and logfemodi accept null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class Invenfis_Result
{
  public int id { get; set; }
  public DateTime fecha { get; set; }
  public string nombre { get; set; }
  public string nomgrupoinvenfis { get; set; }
  public string logusucreo { get; set; }
  public string logusumodi { get; set; }
  public DateTime? logfecreo { get; set; }
  public DateTime? logfemodi { get; set; }
  public string logpc { get; set; }
  public string logpcmodi { get; set; }
  public bool protejido { get; set; }
  public int empresaID { get; set; }
  public string estado { get; set; }
  public string nombodega { get; set; }
  public string bodegaID { get; set; }
}
