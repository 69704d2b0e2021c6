/*
 * Carries one set of values as public auto-properties with no computation, so vrdto and vrdtouni
 * are not derived from prices or percentages here. vrprecio, vrunit, pdto, empresaID, documentID
 * and fecha are non-nullable and default to 0 or DateTime.MinValue.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class ListadoPromociones_Result
{
  public string? vendedor { get; set; }
  public string articulo { get; set; }
  public string? cliente { get; set; }
  public decimal? cantidad { get; set; }
  public decimal? vrtotal { get; set; }
  public decimal? vrdto { get; set; }
  public decimal? vrdtouni { get; set; }
  public decimal vrprecio { get; set; }
  public decimal vrunit { get; set; }
  public decimal? pdtoe { get; set; }
  public decimal pdto { get; set; }
  public string especial { get; set; }
  public string? vendedorID { get; set; }
  public string clienteID { get; set; }
  public string? nommarca { get; set; }
  public string? nomgrupo { get; set; }
  public string? nomlinea { get; set; }
  public string? nompromo { get; set; }
  /// <summary>
  /// mes is a string, while mesnum, dia and año are int?; nothing here keeps mes and mesnum in
  /// agreement.
  /// </summary>
  public string mes { get; set; }
  public int? dia { get; set; }
  /// <summary>
  /// año contains a non-ASCII letter, which C# allows in identifiers. Reflection, serializers and
  /// string-based lookups must use that exact spelling.
  /// </summary>
  public int? año { get; set; }
  public int? mesnum { get; set; }
  public int empresaID { get; set; }
  public string tipo { get; set; }
  public string numero { get; set; }
  public int documentID { get; set; }
  public string articuloID { get; set; }
  public DateTime fecha { get; set; }
  public int? PromoId { get; set; }
  public decimal? VrDtoArticulo { get; set; }
  public decimal? PDtoArticulo { get; set; }
  public decimal? VrBaseArticulo { get; set; }
}
