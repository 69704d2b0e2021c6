/*
 * Holds the codes the sales app tests share, and PutAll, which uploads master data to the
 * fixture's server for the device to download. The data covers device PDA1 for seller V1, a main
 * warehouse B1 and a truck B2, and four document types. It also has one price list, two articles
 * at 19% VAT with prices and stock, and one customer with today's route visit and one open
 * receivable. The rows refer to each other through these codes, so changing a constant changes
 * every row that uses it.
 */
using ERP.Constants;
using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile.Tests;

/// <summary>The server's data the device downloads: one company, one device, two articles at 19% VAT.</summary>
public static class MasterData
{
    public const string Pda = "PDA1";
    public const string Seller = "V1";
    public const string Customer = "C1";
    public const string Warehouse = "B1";
    public const string OtherWarehouse = "B2";
    public const string PriceList = "L1";
    public const string Invoice = "FV1";
    public const string InvoiceVatIncluded = "FV2";
    public const string Receipt = "RC1";
    public const string Transfer = "TR1";
    public const string Cash = "EF";

    public static async Task PutAll(SalesAppFixture f)
    {
        // The device's own warehouse is the truck B2, while BodegaPrincipal below points at B1.
        await f.Put("pda", new pda { codigo = Pda, nombre = "Dispositivo 1", vendedorID = Seller, bodegaID = OtherWarehouse, empresaID = 1 });
        await f.Put("empresa", new empresa { id = 1, nombre = "Empresa", nombrec = "Empresa", nit = "900", regimen = "C", direccion = "Carrera 1", telefono1 = "555", tipocalcdtofin = (int)TipoCalcDtoFin.NoManejaDtoFin });
        // valor holds JSON, so the warehouse code is written as a quoted string and the discount
        // limit as a bare number.
        await f.Put("paramconfig",
            new paramconfig { id = "BodegaPrincipal", valor = "\"" + Warehouse + "\"" },
            new paramconfig { id = "pDtoMaxCliente", valor = "20" });
        // FV1 and FV2 differ only in preconiva. Both draw from B1 with list L1 and cash, which is
        // what the invoice tests rely on.
        await f.Put("tipodoc",
            new tipodoc { codigo = Invoice, nombre = "Factura", clasedoc = ClasesComprobante.FacturaDeVenta.Codigo, consec = 1, bodegaID = Warehouse, listprecioID = PriceList, fpagoID = Cash },
            new tipodoc { codigo = InvoiceVatIncluded, nombre = "Factura IVA incluido", clasedoc = ClasesComprobante.FacturaDeVenta.Codigo, consec = 1, bodegaID = Warehouse, listprecioID = PriceList, fpagoID = Cash, preconiva = true },
            new tipodoc { codigo = Receipt, nombre = "Recibo", clasedoc = ClasesComprobante.ReciboDeCaja.Codigo, consec = 1 },
            new tipodoc { codigo = Transfer, nombre = "Traslado", clasedoc = ClasesComprobante.TrasladoEntreBodegas.Codigo, consec = 1, bodegaID = Warehouse });
        await f.Put("ciudad", new ciudad { codigo = "001", nombre = "Ciudad" });
        await f.Put("bodega", new bodega { codigo = Warehouse, nombre = "Principal" }, new bodega { codigo = OtherWarehouse, nombre = "Camión" });
        await f.Put("tariva", new tariva { codigo = "19", nombre = "IVA 19", piva = 19 });
        await f.Put("listprecio", new listprecio { codigo = PriceList, nombre = "General", esprebase = true });
        // Entry 0 is the "no variant" base; A1 and A2 link to bases 1 and 2.
        await f.Put("articulobase",
            new articulobase { id = 0, codigo = "0", nombrebusqueda = "Sin variante" },
            new articulobase { id = 1, codigo = "A1", nombrebusqueda = "Galleta" },
            new articulobase { id = 2, codigo = "A2", nombrebusqueda = "Gaseosa" });
        await f.Put("articulo",
            new articulo { codigo = "A1", tipo = "A", detalle = "Galleta", tarivaID = "19", articulobaseID = 1 },
            new articulo { codigo = "A2", tipo = "A", detalle = "Gaseosa", tarivaID = "19", articulobaseID = 2 });
        // valormiva is valor plus 19% VAT: 1000 × 1.19 = 1190 and 2500 × 1.19 = 2975.
        await f.Put("precio",
            new precio { id = 1, articuloid = "A1", listprecioID = PriceList, cantidad = 1, valor = 1000, valormiva = 1190 },
            new precio { id = 2, articuloid = "A2", listprecioID = PriceList, cantidad = 1, valor = 2500, valormiva = 2975 });
        // Stock rows are keyed on the article and warehouse pair: 50 of A1 and 30 of A2, both in
        // B1.
        await f.PutKeyed("saldosart", "articuloID,bodegaID",
            new saldosart { action = "I", articuloID = "A1", bodegaID = Warehouse, cantidad = 50 },
            new saldosart { action = "I", articuloID = "A2", bodegaID = Warehouse, cantidad = 30 });
        // The seller is also a tercero with esvendedor, next to the customer.
        await f.Put("tercero",
            new tercero { id = Customer, nombre = "Tienda", nombrecompleto = "Tienda La Esquina", escliente = true, ciudadID = "001", direccion = "Calle 1" },
            new tercero { id = Seller, nombre = "Vendedor", nombrecompleto = "Vendedor Uno", esvendedor = true });
        await f.Put("cliente", new cliente { id = Customer, listprecioID = PriceList, cupo = 1000000 });
        await f.Put("fpago", new fpago { codigo = Cash, detalle = "Efectivo", cuentaID = "1105", enfaventa = true, enrbopag = true, tipopago = (int)TipoPago.Efectivo });
        await f.Put("condipago", new condipago { codigo = "CO", nombre = "Contado", fpagoID = Cash });
        await f.Put("rutaven", new rutaven { id = 1, nombre = "Ruta norte", vendedorID = Seller });
        await f.Put("rutavendet", new rutavendet { id = 1, rutavenID = 1, clienteID = Customer, orden = 1, frecuencia = "S", diasemana = 1, tipoprogramacion = "P" });
        // The visit window runs from 8:00 to 17:00 of DateTime.Today, so the route stays current
        // on whatever day the tests run.
        await f.Put("rutavenprogramaciondia", new rutavenprogramaciondia { id = 1, rutavenprogramacionID = 1, rutavendetID = 1, rutavenID = 1, nomRuta = "Ruta norte", vendedorID = Seller, clienteID = Customer, nomCliente = "Tienda La Esquina", fechaInicio = DateTime.Today.AddHours(8), fechaFin = DateTime.Today.AddHours(17), ordenVisita = 1 });
        // The receivable was issued ten days ago and falls due in twenty, both relative to today.
        // Its subtotal and VAT add up to the total: 42017 + 7983 = 50000.
        await f.Put("saldoscxc", new saldoscxc { id = 1, tipo = Invoice, numero = "90", docrelaID = 5001, fechadoc = DateTime.Today.AddDays(-10), fechaven = DateTime.Today.AddDays(20), cuentaid = "1305", terceroID = Customer, cuota = "1", saldo = 50000, vrtotal = 50000, vrsubtotal = 42017, vriva = 7983, vendedorID = Seller });
        await f.Put("concepto", new concepto { codigo = "CP", cuentaID = "4175", detalle = "Descuento", tipo = "D" });
    }
}
