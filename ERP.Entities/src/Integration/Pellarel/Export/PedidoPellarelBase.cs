/*
 * Collects the fields shared by an exported Pellarel order line and each combo part: order
 * position, characteristic, supplier and purchase order, receipt, invoice or delivery note
 * references, quantities, values and tax, returns, sale totals with and without tax, and dispatch
 * and delivery dates. Nullable dates mark steps that may not have happened yet.
 */
using System;

namespace ERP.Entities.Integration.Pellarel.Export;

public class PedidoPellarelBase
{
    public int Orden { get; set; }

    public string Caracteristica { get; set; }

    public string? IDCaracteristica { get; set; }

    public string NITProveedor { get; set; }

    public string NombreProveedor { get; set; }

    public string NroOrdenCompra { get; set; }

    public DateTime? FechaRecepcionCompra { get; set; }

    public string TipoDocto { get; set; }

    public string NroRemision { get; set; }

    public string NroFactura { get; set; }

    public int? INumeroIDFactura { get; set; }

    public DateTime? FechaFacturaORemision { get; set; }

    public decimal Cantidad { get; set; }

    public decimal Valor { get; set; }

    public decimal ValorImpuesto { get; set; }

    public decimal TasaImpuestoIva { get; set; }

    public decimal CantidadDevolucion { get; set; }

    public decimal ValorVentaTotalExclImpto { get; set; }

    public decimal ValorVentaImpuesto { get; set; }

    public decimal ValorVentaTotalInclImpto { get; set; }

    public DateTime? FechaDevolBodega { get; set; }

    public bool DespachoDirecto { get; set; }

    public DateTime? FechaDespacho { get; set; }

    public DateTime? FechaEntrega { get; set; }
}
