/*
 * Holds public auto-properties only, with no computation, so none of its amounts is derived here.
 * Whatever relation holds between the quantity, cost and difference fields is set by the code that
 * fills them.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class InvensisvsInvenfis_Result
{
  public string articuloID { get; set; }
  public string nomarticulo { get; set; }
  public string presentacion { get; set; }
  public int? factorpres { get; set; }
  /// <summary>
  /// vrcostounit, cantidadpresf and salcantc are non-nullable decimals that default to 0, unlike
  /// the nullable quantities and costs beside them. A 0 in one of them may be a real zero or a
  /// value never assigned.
  /// </summary>
  public decimal vrcostounit { get; set; }
  public decimal? vrultcostocompraneto { get; set; }
  public decimal cantidadpresf { get; set; }
  public decimal? cantidadf { get; set; }
  public decimal? cantidadtotf { get; set; }
  public decimal? salcantpresc { get; set; }
  public decimal salcantc { get; set; }
  public decimal? cantpresdif { get; set; }
  public decimal? vrcostototaldif { get; set; }
  public decimal? cantsobran { get; set; }
  public decimal? vrcostototalsobran { get; set; }
  public decimal? cantfaltan { get; set; }
  public decimal? vrcostototalfaltan { get; set; }
  public string lineaID { get; set; }
  public string nomlinea { get; set; }
  public string nommarca { get; set; }
  public string nomgrupo { get; set; }
  public string descripdife { get; set; }
  public int empresaID { get; set; }
  public bool impre { get; set; }
  public int invenfisdetID { get; set; }
  public string bodegaID { get; set; }
}
