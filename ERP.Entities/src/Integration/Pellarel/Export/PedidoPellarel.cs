/*
 * Describes one order line exported to Pellarel, extending PedidoPellarelBase with order numbers,
 * prize and article, item type, recipient identification, event and state change, operators,
 * carrier, remittance guide and milestone dates. A combo-type line lists its parts in
 * ComboDetalle, and each part shares the same base fields. DatosValidadosCorrectamente and
 * ErroresValidacion hold the result of validating the line.
 */
using System;
using System.Collections.Generic;

namespace ERP.Entities.Integration.Pellarel.Export;

public class PedidoPellarel: PedidoPellarelBase
{
    public string NumeroPedido { get; set; }

    public string NumeroPedidoERP { get; set; }

    public int IDPremio { get; set; }

    public string ArticuloID { get; set; }

    public string NombrePremio { get; set; }

    public string TipoItem { get; set; }

    //usado para el tipo combo
    public List<ComboDetalle> ComboDetalle { get; set; }

    public string TipoID { get; set; }

    public string NroIDentificación { get; set; }

    public string Detalle { get; set; }

    public string Evento { get; set; }

    public string NuevoEstado { get; set; }

    public string CausalNvoEstado { get; set; }

    public string CodAccionProductoReversado { get; set; }

    public string NITOperadorGestionCompra { get; set; }

    public string NombreOperadorGestionCompra { get; set; }

    public string NITOperadorGestionTransporte { get; set; }

    public string NombreOperadorGestionTransporte { get; set; }

    public string NITTransportador { get; set; }

    public string NombreTransportador { get; set; }

    public string GuiaRemision { get; set; }

    public DateTime? FechaAutorizadoDespachar { get; set; }

    public string DocumentoPersonaRecibe { get; set; }

    public string NombrePersonaRecibe { get; set; }

    public string Origen { get; set; }

    public DateTime? FechaConfirmado { get; set; }

    public DateTime? FechaRemitidoTransportador { get; set; }

    public short IDCausalCosto { get; set; }

    public bool DatosValidadosCorrectamente { get; set; }
    /// <summary>
    /// Not initialised, so it is null until a list is assigned; create one before adding errors.
    /// </summary>
    public List<string> ErroresValidacion { get; set; }
}
