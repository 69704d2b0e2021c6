/*
 * Holds public auto-properties only. Proveedor is the one string marked string?, so where nullable
 * reference types are enabled the compiler warns on dereferencing it without a null check. Fecha
 * is a non-nullable DateTime.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class ListadoDevolucionesItart_Result
{
  public string CausalDevolID { get; set; }
  public string NomCausalDevol { get; set; }
  public string NomArticulo { get; set; }
  public string ArticuloID { get; set; }
  public DateTime Fecha { get; set; }
  public string ProveedorID { get; set; }
  public string? Proveedor { get; set; }
  public string TipoNumero { get; set; }
  public decimal? CantidadIt { get; set; }
}
