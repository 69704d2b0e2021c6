/*
 * Holds a wide set of public auto-properties with no methods, so none of its balances, running
 * totals or averages is computed here; each carries whatever the filling code assigns. Every
 * value-type member accepts null except empresaID, which defaults to 0 when unset.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace ERP.Entities.Results;

public class Kardex_Result
{
  public int? num { get; set; }
  public DateTime? fecha { get; set; }
  /// <summary>
  /// FechaConFormato is a string beside the DateTime? fecha, so it cannot be sorted or compared as
  /// a date. Whether the two agree depends on the code that sets both.
  /// </summary>
  public string FechaConFormato { get; set; }
  public string tipo { get; set; }
  public string numero { get; set; }
  public int? ultcompras { get; set; }
  public string entsal { get; set; }
  public string numexterno { get; set; }
  public string articuloID { get; set; }
  public string presentacion { get; set; }
  public string bodegaID { get; set; }
  public string nombod { get; set; }
  public string cuentaID { get; set; }
  public string ccostoID { get; set; }
  public string terceroID { get; set; }
  public string nomter { get; set; }
  public decimal? debito { get; set; }
  public decimal? credito { get; set; }
  public decimal? cantidad { get; set; }
  public decimal? valores { get; set; }
  public decimal? cantentrada { get; set; }
  public decimal? cantsalida { get; set; }
  public decimal? cantentradaReal { get; set; }
  public decimal? cantsalidaReal { get; set; }
  public decimal? SaldoCant { get; set; }
  public decimal? saldocantpres { get; set; }
  public decimal? saldocosto { get; set; }
  public decimal? SaldoCostoG { get; set; }
  public decimal? SaldoCantG { get; set; }
  public decimal? costoparcial { get; set; }
  public decimal? costopromedio { get; set; }
  public decimal? vrMovParcial { get; set; }
  public string clasedoc { get; set; }
  public int? factorpres { get; set; }
  public string detalle { get; set; }
  public DateTime? fechar { get; set; }
  public int? documentID { get; set; }
  public int? itcontabID { get; set; }
  public int? itemsID { get; set; }
  public bool? costear { get; set; }
  public DateTime? logfecreo { get; set; }
  public bool? percerrado { get; set; }
  /// <summary>
  /// costerror is a short?, a signed 16-bit value from -32768 to 32767, unlike the int? counters
  /// around it.
  /// </summary>
  public short? costerror { get; set; }
  public bool? costeoauto { get; set; }
  public int empresaID { get; set; }
  public int? areadatosID { get; set; }
  public int? areadatosoriID { get; set; }
  public string operadescrip { get; set; }
  /// <summary>
  /// orden and ordenpadre are both int?, so code that sorts or links instances by them must decide
  /// where nulls go. An ascending LINQ OrderBy places null before any value.
  /// </summary>
  public int? orden { get; set; }
  public int? ordenpadre { get; set; }
  public decimal? costoparcialoriginal { get; set; }
  public decimal? valoresoriginal { get; set; }
  public bool? origenreajustecosto { get; set; }
}
