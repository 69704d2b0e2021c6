/*
 * Holds a flat set of public auto-implemented properties with no methods or validation, so each
 * value is only what the code that fills it assigns. Every member is declared nullable: value
 * types with ? and strings with string?. Any property left unset therefore reads as null, not as
 * 0, false or DateTime.MinValue.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class InfRiesgoDet_Result
{
  /// <summary>
  /// Because id and inforiesgoID are int?, a consumer can tell an unset key (null) from a key of 0.
  /// Code comparing them must allow for null, since a lifted == with null on one side returns false
  /// rather than throwing.
  /// </summary>
  public int? id { get; set; }
  public int? inforiesgoID { get; set; }
  public bool? updated { get; set; }
  public bool? reporta { get; set; }
  public string? terceroID { get; set; }
  public string? nomter { get; set; }
  public string? direccion { get; set; }
  public string? telefono { get; set; }
  public string? nomciudad { get; set; }
  public string? tdr { get; set; }
  public string? numdocr { get; set; }
  public string? numexterno { get; set; }
  /// <summary>
  /// fechaapertura, fechaven, fechapago, fechaactualiza, nacio and fechacorte are all DateTime?, so
  /// ordering them needs a null check first. A lifted subtraction with either side null yields null
  /// rather than a TimeSpan.
  /// </summary>
  public DateTime? fechaapertura { get; set; }
  public DateTime? fechaven { get; set; }
  public decimal? vrinicial { get; set; }
  public decimal? saldodeuda { get; set; }
  public decimal? saldomora { get; set; }
  public int? diasmora { get; set; }
  public int? totcuotas { get; set; }
  public int? cuotascanceladas { get; set; }
  public int? cuotasmora { get; set; }
  public decimal? vrcuota { get; set; }
  public string? novedad { get; set; }
  public string? nombrenov { get; set; }
  public string? adjetivo { get; set; }
  public string? nomadjetivo { get; set; }
  public string? edadmora { get; set; }
  public string? calificacion { get; set; }
  public DateTime? fechapago { get; set; }
  public string? formapago { get; set; }
  public string? nomformapago { get; set; }
  public string? periocidadpago { get; set; }
  public string? nomperiocidadpago { get; set; }
  public decimal? cupodisponible { get; set; }
  public DateTime? fechaactualiza { get; set; }
  public string? responsable { get; set; }
  public string? responsabilidad { get; set; }
  public string? nomresponsable { get; set; }
  public string? claseid { get; set; }
  public string? comprobante { get; set; }
  public string? estado { get; set; }
  public string? modoextincion { get; set; }
  public string? tipopago { get; set; }
  public string? lineacredito { get; set; }
  public string? tipocontrato { get; set; }
  public string? estadocontrato { get; set; }
  public string? vigcontrato { get; set; }
  public string? oblreestructurada { get; set; }
  public string? sucursalID { get; set; }
  public string? dptoID { get; set; }
  public string? nomdep { get; set; }
  public string? ciudadID { get; set; }
  public DateTime? nacio { get; set; }
  public string? actiecon { get; set; }
  public int? plazo { get; set; }
  public decimal? cargofijo { get; set; }
  public DateTime? fechacorte { get; set; }
  public int? empresaID { get; set; }
}
