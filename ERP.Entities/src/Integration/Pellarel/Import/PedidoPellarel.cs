/*
 * Holds an order document read back for Pellarel processing. It carries header data such as type,
 * number, state, dates, seller and third party, the total, subtotal, discount, tax, withholding
 * and freight amounts, foreign-currency fields and the list of item lines. Nullable members can
 * hold null, while non-nullable numbers and dates start at their defaults.
 */
using System;
using System.Collections.Generic;

namespace ERP.Entities.Integration.Pellarel.Import;

public class PedidoPellarel
{
    public int id { get; set; }
    public string tipo { get; set; }
    public string? numero { get; set; }
    public short estado { get; set; }
    public EstadoDocumento? estadodocumento { get; set; }        
    public string numexterno { get; set; }
    public DateTime fecha { get; set; }
    public bool? anulado { get; set; }
    public string? observac { get; set; }
    public string? vendedorID { get; set; }
    public string? terceroID1 { get; set; }
    public decimal vrtotal { get; set; }
    public decimal vrsubtotal { get; set; }
    public decimal vrdto { get; set; }
    public decimal vriva { get; set; }
    public decimal vrretef { get; set; }
    public decimal vrretei { get; set; }
    public decimal vrreteic { get; set; }
    public decimal vrfletes { get; set; }
    public decimal vripocon { get; set; }
    public decimal pretefte { get; set; }
    public decimal preteiva { get; set; }
    public decimal preteica { get; set; }
    public decimal vrretecree { get; set; }
    public DateTime? fecha1 { get; set; }
    public bool? imputado { get; set; }
    public string? bodegaID { get; set; }
    public string? observac2 { get; set; }
    public string? repvendID { get; set; }
    /// <summary>
    /// Stored as a string rather than a number, so any arithmetic must parse it first.
    /// </summary>
    public string? vrtotalextranjero { get; set; }
    public string? monedaext { get; set; }
    public string? datosextra { get; set; }

    public List<ItartPedidoPellarel> ItartsPedido { get; set; }
}
