/*
 * Holds public auto-properties only. vrunit and vrcosto are non-nullable decimals that default to
 * 0, while cantidad is a decimal? that defaults to null, so multiplying cantidad by either yields
 * null whenever cantidad is unset.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class ListCompSCNI_Result
{
  public string tipo { get; set; }
  public string numero { get; set; }
  public DateTime fecha { get; set; }
  public decimal? cantidad { get; set; }
  public decimal vrunit { get; set; }
  public string terceroID { get; set; }
  public string nomter { get; set; }
  public string articuloID { get; set; }
  public string nomart { get; set; }
  public decimal vrcosto { get; set; }
  public bool anulado { get; set; }
  public int empresaID { get; set; }
}
