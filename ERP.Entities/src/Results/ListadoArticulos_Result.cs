/*
 * Holds public auto-properties with no behavior, so vrPrecioConIva is not derived from vrPrecio
 * and piva here. Each decimal holds only what the filling code assigns.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class ListadoArticulos_Result
{
  public string articuloID { get; set; }
  public string NomArt { get; set; }
  public string nombrepres { get; set; }
  public string cuentaID { get; set; }
  public string NomLinea { get; set; }
  public string nommarca { get; set; }
  public string nomgrupo { get; set; }
  public decimal? vrCostoUni { get; set; }
  /// <summary>
  /// vrCostoUltCompra is the only decimal that cannot be null, so it reads 0 when unset while every
  /// other amount reads null.
  /// </summary>
  public decimal vrCostoUltCompra { get; set; }
  public decimal? vrUltFlete { get; set; }
  public decimal? vrPrecio { get; set; }
  public decimal? vrPrecioConIva { get; set; }
  public string nomlist { get; set; }
  public decimal? CantPres { get; set; }
  public decimal? CantEmbalaje { get; set; }
  public decimal? CantUnds { get; set; }
  public decimal? putilidadauto { get; set; }
  public decimal? piva { get; set; }
  public string bodegaID { get; set; }
  public bool? espos { get; set; }
  public decimal? impoconsumo { get; set; }
  public string codbarra { get; set; }
}
