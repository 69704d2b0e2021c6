/*
 * Holds public auto-properties only. empresaID and ano are nullable ints, while contratoID, id,
 * documentID and itnomiid are not. diasfiscal is a non-nullable decimal beside the nullable dias
 * and diasConsolidados, so an unset diasfiscal reads 0 rather than null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class ItprestacionsocialList_Result
{
  public string claseconcepto { get; set; }
  public int? ano { get; set; }
  public string Tercero { get; set; }
  public DateTime fecha { get; set; }
  public int contratoID { get; set; }
  public int id { get; set; }
  public int documentID { get; set; }
  public int itnomiid { get; set; }
  public string subtipodoc { get; set; }
  public decimal? valor { get; set; }
  public decimal? valorConsolidado { get; set; }
  public decimal? dias { get; set; }
  public decimal? diasConsolidados { get; set; }
  public decimal diasfiscal { get; set; }
  public int? empresaID { get; set; }
  public string terceroID { get; set; }
}
