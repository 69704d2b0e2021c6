/*
 * Carries one set of values as public auto-properties with no behavior. fecha, documentID,
 * areadatosID and empresaID are non-nullable value types, so when unset they hold
 * DateTime.MinValue or 0 instead of null, and a 0 cannot be told apart from a missing value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class InfTrasladosBodega_Result
{
  public DateTime fecha { get; set; }
  public string tipo { get; set; }
  public string numero { get; set; }
  public string bodegaID { get; set; }
  public string nombodega { get; set; }
  public string articuloID { get; set; }
  public string nomart { get; set; }
  public int documentID { get; set; }
  public string marcaID { get; set; }
  public string marcapadreID { get; set; }
  public string grupoID { get; set; }
  public string lineaID { get; set; }
  public string grupopadreID { get; set; }
  public string nommarca { get; set; }
  public string nomlinea { get; set; }
  public string nomgrupo { get; set; }
  public string nomgrupopadre { get; set; }
  public string nommarcapadre { get; set; }
  public int areadatosID { get; set; }
  public int empresaID { get; set; }
  public string nomareadatos { get; set; }
  public string nomempresa { get; set; }
  /// <summary>
  /// Only the three decimal amounts from here on accept null, so a sum over many instances must
  /// skip or coalesce nulls, for example with ?? 0.
  /// </summary>
  public decimal? cantsale { get; set; }
  public decimal? cantentra { get; set; }
  public decimal? vrcostototal { get; set; }
  public string terceroID1 { get; set; }
  public string nomter { get; set; }
}
