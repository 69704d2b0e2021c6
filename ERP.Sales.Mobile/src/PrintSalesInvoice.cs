/*
 * Loads one sales document with its type, client, seller, company and settings through a unit of
 * work, then writes it as a receipt to a POS printer. ImprimirDocumento drives the whole run:
 * Initialize fills the shared state, then Encabezado, Detalle and ColaFV print the header, the
 * item rows and the footer, with one-second pauses between them, and FinalizarPagina closes the
 * page. Column layout depends on two inputs: the mobile ticket format code and the document class
 * (invoice, order, delivery note, quotation). The header column strings set the widths that
 * Detalle pads each value to, which keeps rows aligned under the headings. After a successful
 * print the document's print counter is incremented and saved, and ColaFV reads that counter on
 * the next print to label the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fennetix.Common.Core;
using Fennetix.Common.Data.Core.Repositories;
using ERP.Constants;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile
{
    /// <summary>
    /// Each instance prints one document. Every property that reads Documento, Tipodoc or the
    /// settings throws until Initialize has run, and ImprimirDocumento calls it first.
    /// </summary>
    public class PrintSalesInvoice
    {
        public enum FormatoFV
        {
            Formato_1,
            Formato_2,
            Formato_3
        }

        /// <summary>
        /// Only printed, on the version line at the foot of invoices.
        /// </summary>
        int versionCode;
        /// <summary>
        /// Supplies the ticket format code and the flags for unit value before IVA and for the
        /// discount breakdown.
        /// </summary>
        SalesCompanySettings SalesCompanySett;

        ITerceroRepository TerceroRep;
        IDocumentoRepository DocumentoRep;
        /// <summary>
        /// Receives all output; its AnchoCols column count drives the description width, the
        /// truncation of titles and the padded signature lines.
        /// </summary>
        public POSPrinter CurrentPOSPrinter { get; set; }
        IUnitOfWork UoW { get; set; }
        /// <summary>
        /// When true, each item total is rebuilt as price times quantity plus vrdto instead of the
        /// stored totals, and if the document type's prices include tax the price is shown net of
        /// IVA.
        /// </summary>
        public bool MostrarVrSubtotal { get; set; }
        empresa oEmpresa { get; set; }

        /// <summary>
        /// Reads through Documento, so it is only usable after Initialize; Initialize itself uses
        /// it to find the document type.
        /// </summary>
        public string tipo
        {
            get
            {
                return Documento.tipo;
            }
        }

        public string numero
        {
            get
            {
                return Documento.numero;
            }
        }

        public tipodoc Tipodoc { get; set; }
        public documento Documento { get; set; }
        public int DocumentoID { get; set; }
        /// <summary>
        /// Relies on Initialize having loaded the items with includeItarts, and the articles with
        /// includeArts, because Detalle reads it.articulo.
        /// </summary>
        public IEnumerable<itart> Itemsdoc { get { return Documento.itarts.AsEnumerable(); } }
        public IEnumerable<itfpago> Itfpagosdoc { get { return Documento.itfpagos.AsEnumerable(); } }
        public tercero TerceroCliente { get; set; }
        public tercero Vendedor { get; set; }
        /// <summary>
        /// Compared against the FormatosTiqueteMovil codes; a code matching none leaves the
        /// unit-value header empty and prints no invoice rows in Detalle.
        /// </summary>
        public string pFormatoTiqueteVentapp { get; set; }

        /// <summary>
        /// Only stores its arguments; no data is read until Initialize.
        /// </summary>
        public PrintSalesInvoice(int documentoID, IUnitOfWork OC, POSPrinter POSPrint, int versionCode)
        {
            UoW = OC;
            CurrentPOSPrinter = POSPrint;
            DocumentoID = documentoID;
            this.versionCode = versionCode;
        }
        /// <summary>
        /// The order of loads matters: the document goes first because the type, client, seller and
        /// company lookups all use its fields, and the client's city is attached before Encabezado
        /// reads ciudad.nombre.
        /// </summary>
        public async Task Initialize()
        {
            SalesCompanySett = new SalesCompanySettings(UoW, null, false);
            DocumentoRep = UoW.GetRepository<documento>() as IDocumentoRepository;
            TerceroRep = UoW.GetRepository<tercero>() as ITerceroRepository;
            // Loads items, articles, payment lines, payment forms and item taxes in one call,
            // since Detalle reads it.articulo and ColaFV reads itf.fpago.
            Documento = await DocumentoRep.GetWithDetailsAsync(DocumentoID, includeItarts: true, includeArts: true, includeItfpagos: true, includeFpagos: true, includeItartimpos: true);
            // The type is matched on its codigo equal to the document's tipo; clasedoc from this
            // record selects every layout branch below.
            Tipodoc = UoW.GetRepository<tipodoc>().Get(td => td.codigo.Equals(tipo));
            TerceroCliente = TerceroRep.Get(ter => ter.id.Equals(Documento.terceroID1));
            // Attaches the city to the client so the header can print its name after the address.
            TerceroCliente.ciudad = UoW.GetRepository<ciudad>().Get(ciu => ciu.codigo.Equals(TerceroCliente.ciudadID));
            Vendedor = TerceroRep.Get(vend => vend.id.Equals(Documento.vendedorID));
            oEmpresa = UoW.GetRepository<empresa>().Get(e => e.id == Documento.empresaID);
            pFormatoTiqueteVentapp = SalesCompanySett.FormatosImpresionMovil.Value;
        }

        /// <summary>
        /// Header texts double as column widths: "Cant " is 5 characters, and Detalle pads the
        /// quantity to 4 and adds one space to match.
        /// </summary>
        string EncCantidadFV
        {
            get
            {
                return "Cant" + StringHelper.Duplicate(" ", 1);
            }
        }
        /// <summary>
        /// Formats 1, 3 and 4 get a 9-character "  Vr/Unit" heading; format 2 and unknown codes get
        /// an empty one, so the unit column takes no width and unit values are not padded.
        /// </summary>
        string EncVrunitFV
        {
            get
            {
                if (pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete1.Codigo)
                    return StringHelper.Duplicate(" ", 2) + "Vr/Unit";
                else if (pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete2.Codigo)
                    return "";
                else if (pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete3.Codigo || pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete4DobleLin.Codigo)
                     return StringHelper.Duplicate(" ", 2) + "Vr/Unit";
                else
                    return string.Empty;
            }
        }
        string EncVrPrecioFV
        {
            get
            {
                return StringHelper.Duplicate(" ", 2) + "Vr/Suge";
            }
        }
        string EncVrtotalFV
        {
            get
            {
                return StringHelper.Duplicate(" ", 2) + "Vr/Total";
            }
        }

        string EncVrtotalBrutFV
        {
            get
            {
                return StringHelper.Duplicate(" ", 2) + "Vr/Total";
            }
        }
        string EncPivaFV
        {
            get
            {
                return StringHelper.Duplicate(" ", 1) + "Iva";
            }
        }
        string EncDetalleFV
        {
            get
            {
                return "Detalle";
            }
        }
        string EncPdtoFV
        {
            get
            {
                return StringHelper.Duplicate(" ", 1) + "Dto";
            }
        }
        /// <summary>
        /// Total width of the fixed columns, i.e. everything except the description. Worked widths:
        /// formats 3 and 4 give 5+9+4+10+4 = 32, format 1 gives 5+9+10+4 = 28, format 2 gives
        /// 5+0+10+4 = 19, and a delivery note gives 5+7 = 12.
        /// </summary>
        int AnchoFijoEncabFV
        {
            get
            {
                if (Tipodoc.clasedoc != ClasesComprobante.Remision.Codigo)
                {
                    if (pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete3.Codigo || pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete4DobleLin.Codigo)
                    {
                        return EncCantidadFV.Length + EncVrPrecioFV.Length + EncPdtoFV.Length + EncVrtotalFV.Length + EncPivaFV.Length;
                    }
                    else
                    {
                        return EncCantidadFV.Length + EncVrunitFV.Length + EncVrtotalFV.Length + EncPivaFV.Length;
                    }
                }
                else
                {
                    return EncCantidadFV.Length + EncDetalleFV.Length;
                }
            }
        }

        /// <summary>
        /// The description gets whatever the printer width leaves after the fixed columns. With 48
        /// columns and format 1 that is 48-28 = 20; with 32 columns and format 3 it is 0, so the
        /// floor applies. Any result below 3 becomes 4.
        /// </summary>
        int EncAnchoTDetalleFV
        {
            get
            {
                int imp = CurrentPOSPrinter.AnchoCols - AnchoFijoEncabFV;
                if (imp < 0 | imp < 3)
                {
                    imp = 4;
                }
                return imp;
            }
        }


        /// <summary>
        /// Builds the heading row; the column order in each branch must stay the same as the order
        /// in which Detalle concatenates the item values, or the figures drift under the wrong
        /// headings.
        /// </summary>
        public string ColumnasFactura
        {
            get
            {
                string imp = string.Empty;
                if (Tipodoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo)
                {
                    if (pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete1.Codigo)
                        imp = EncCantidadFV + EncDetalleFV.PadRight(EncAnchoTDetalleFV) + EncVrunitFV + EncVrtotalFV + EncPivaFV;
                    else if (pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete2.Codigo)
                        imp = EncCantidadFV + EncDetalleFV.PadRight(EncAnchoTDetalleFV) + EncVrtotalFV + EncPivaFV;
                    else if (pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete3.Codigo || pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete4DobleLin.Codigo)
                        imp = EncCantidadFV + EncDetalleFV.PadRight(EncAnchoTDetalleFV) + EncVrPrecioFV + EncPdtoFV + EncVrtotalFV + EncPivaFV;

                }
                else if (Tipodoc.clasedoc == ClasesComprobante.Remision.Codigo)
                {
                    imp = EncCantidadFV + EncDetalleFV.PadRight(EncAnchoTDetalleFV);
                }
                else
                {
                    imp = EncCantidadFV + EncDetalleFV.PadRight(EncAnchoTDetalleFV) + EncVrunitFV + EncVrtotalFV;
                }

                return imp;
            }
        }

        /// <summary>
        /// Prints the company block (invoices only), the annulled mark, the document title, the
        /// date, the client block and finally the underlined column headings. Fonts are set
        /// explicitly before each block because the printer keeps the last font setting.
        /// </summary>
        void Encabezado()
        {
            CurrentPOSPrinter.CurrentTextAlignment = TextAlignment.Center;
            CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Large, DoubleSize.No);
            CurrentPOSPrinter.SetFontWeightBold(true);
            CurrentPOSPrinter.PrintText(" ", TextAlignment.DefaultAlignment);

            if (Tipodoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo)
            {
                // The trade name is printed only when it differs from the legal name, so the same
                // name is not printed twice.
                if (oEmpresa.nombrec != oEmpresa.nombre)
                {
                    CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Large, DoubleSize.No);
                    CurrentPOSPrinter.SetFontWeightBold(true);
                    CurrentPOSPrinter.PrintText(oEmpresa.nombrec);
                }
                CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Large, DoubleSize.No);
                CurrentPOSPrinter.SetFontWeightBold(true);
                CurrentPOSPrinter.PrintText(oEmpresa.nombre);

                CurrentPOSPrinter.SetFuentePredeterminada();
                // The check digit is appended after a dash only when present, e.g. nit 900123456
                // with digver 7 prints "Nit: 900123456-7".
                CurrentPOSPrinter.PrintText("Nit: " + oEmpresa.nit + (!string.IsNullOrEmpty(oEmpresa.digver) && !string.IsNullOrEmpty(oEmpresa.digver) ? "-" + oEmpresa.digver : ""));

                if (!string.IsNullOrEmpty(oEmpresa.regimen) && !string.IsNullOrEmpty(oEmpresa.regimen))
                {
                    // Regime code "C" and "S" map to their labels; any other non-empty code prints
                    // the unknown label.
                    CurrentPOSPrinter.PrintText((oEmpresa.regimen == "C" ? "Regimen Comun " : (oEmpresa.regimen == "S" ? "Regimen Simplificado" : "Regimen desconocido")));
                }
                CurrentPOSPrinter.PrintText(oEmpresa.direccion.Trim());

                CurrentPOSPrinter.PrintText("Tel: " + oEmpresa.telefono1);

                if (!string.IsNullOrEmpty(Tipodoc.encabe1))
                {
                    CurrentPOSPrinter.PrintText(Tipodoc.encabe1, TextAlignment.Center);
                }
                if (!string.IsNullOrEmpty(Tipodoc.encabe2))
                {
                    CurrentPOSPrinter.PrintText(Tipodoc.encabe2, TextAlignment.Center);
                }

            }

            // Annulled documents still print in full, with the marker inserted after the company
            // block.
            if (Documento.anulado)
            {
                CurrentPOSPrinter.PrintText("\r\n", TextAlignment.DefaultAlignment);
                CurrentPOSPrinter.PrintText("**ANULADO**", TextAlignment.DefaultAlignment);
            }

            CurrentPOSPrinter.CurrentTextAlignment = TextAlignment.Left;
            CurrentPOSPrinter.SetFontWeightBold(true);
            CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Large, DoubleSize.No);

            int ltNumero = 0;
            string Lsnumero = null;

            // Numeric numbers are reparsed to drop leading zeros, e.g. "000123" prints as "123";
            // non-numeric numbers print unchanged.
            if (int.TryParse(Documento.numero, out ltNumero))
            {
                Lsnumero = ltNumero.ToString().Trim();
            }
            else
            {
                Lsnumero = Documento.numero;
            }

            if (Tipodoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo)
            {
                // Invoices show the resolution prefix rather than the document type code; with no
                // prefix the number follows a bare dash.
                CurrentPOSPrinter.PrintText("FACTURA DE VENTA No. " + (!string.IsNullOrEmpty(Tipodoc.prefijoresol) ? Tipodoc.prefijoresol : "") + "-" + Lsnumero, isPrincipalTitle: IsPrincipalTitle.Yes);
            }
            else if (Tipodoc.clasedoc == ClasesComprobante.Pedido.Codigo)
            {
                CurrentPOSPrinter.PrintText("PEDIDO DE VENTA No. " + Documento.tipo + "-" + Lsnumero);
            }
            else if (Tipodoc.clasedoc == ClasesComprobante.Remision.Codigo)
            {
                // Delivery notes use the type's own name as title, cut to 18 characters on
                // printers under 35 columns and to 32 otherwise.
                int maxCarTitle = CurrentPOSPrinter.AnchoCols < 35 ? 18 : 32;
                string LsnombreTipoDoc = Truncate(Tipodoc.nombre, maxCarTitle);
                CurrentPOSPrinter.PrintText(LsnombreTipoDoc + " No. " + Documento.tipo + "-" + Lsnumero);
            }
            else if (Tipodoc.clasedoc == ClasesComprobante.Cotizacion.Codigo)
            {
                CurrentPOSPrinter.PrintText("COTIZACION No. " + Documento.tipo + "-" + Lsnumero);
            }
            CurrentPOSPrinter.SetFuentePredeterminada();

            // si el campoLogFecReoPkt es diferente a Nothing como es lo normal, se imprime este campo, como fecha actual de impresion
            if (Documento.logfecreopkt.HasValue)
            {
                // logfecreopkt prints with time of day; without it only the document date is
                // printed.
                CurrentPOSPrinter.PrintText("Fecha  : " + Documento.logfecreopkt.Value.ToString("MMM-dd-yy") + " Hora: " + Documento.logfecreopkt.Value.ToString("hh:mm:ss tt"));
            }
            else
            {
                CurrentPOSPrinter.PrintText("Fecha  : " + Documento.fecha.ToString("MMM-dd-yy"));
            }

            if (!string.IsNullOrEmpty(Documento.numexterno))
                CurrentPOSPrinter.PrintText("Numero Externo: " + Documento.numexterno);

            // Observations print only when the printer profile enables them, and each only when
            // non-empty.
            if (CurrentPOSPrinter.ActivarObservaciones)
            {
                if (!string.IsNullOrEmpty(Documento.observac))
                {
                    CurrentPOSPrinter.PrintText("Observac1: " + Documento.observac);
                }
                if (!string.IsNullOrEmpty(Documento.observac2))
                {
                    CurrentPOSPrinter.PrintText("Observac2: " + Documento.observac2);
                }
            }

            if (!string.IsNullOrEmpty(TerceroCliente.email))
            {
                CurrentPOSPrinter.PrintText("Correo : " + TerceroCliente.email);
            }

            // Both branches print the client name and then switch to the small font that the rest
            // of the client block uses; clients with idpadre get one extra line.
            if (string.IsNullOrEmpty(TerceroCliente.idpadre))
            {
                CurrentPOSPrinter.PrintText("Cliente: " + TerceroCliente.nombrecompleto);
                CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Small, DoubleSize.No);

            }
            else
            {
                CurrentPOSPrinter.PrintText("Cliente: " + TerceroCliente.nombrecompleto);
                CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Small, DoubleSize.No);
                CurrentPOSPrinter.PrintText("Suc/Pto: Nombre sucursal ...");
            }

            // The client's trade name is added only when set and different from the full name.
            if (!string.IsNullOrEmpty(TerceroCliente.nombrec) && TerceroCliente.nombrecompleto != TerceroCliente.nombrec)
            {
                CurrentPOSPrinter.PrintText("NombreC: " + TerceroCliente.nombrec);
            }

            string LsDigverTer = !string.IsNullOrEmpty(TerceroCliente.digver) ? "-" + TerceroCliente.digver : "";

            // The identifier printed comes from the document's terceroID1, the same key used to
            // load the client.
            CurrentPOSPrinter.PrintText("Nit/CC : " + Documento.terceroID1 + LsDigverTer);

            string LsdirecmasCiudad = string.Empty;

            LsdirecmasCiudad = "Direcc.: " + TerceroCliente.direccion;
            // The city name is appended only when the client has a city code.
            if (!string.IsNullOrEmpty(TerceroCliente.ciudadID))
            {
                LsdirecmasCiudad += " " + TerceroCliente.ciudad.nombre;
            }
            CurrentPOSPrinter.PrintText(LsdirecmasCiudad);
            CurrentPOSPrinter.PrintText("Tel    : " + (string.IsNullOrEmpty(TerceroCliente.telefono) ? "(Sin Dato)" : TerceroCliente.telefono), TextAlignment.DefaultAlignment);

            CurrentPOSPrinter.PrintText(" ", TextAlignment.DefaultAlignment);

            CurrentPOSPrinter.SetFontWeightBold(true);
            // The column heading line is printed bold and underlined, and bold is turned off so
            // the item rows print in normal weight.
            CurrentPOSPrinter.DibujarCadenaSubrayada(ColumnasFactura);
            CurrentPOSPrinter.SetFontWeightBold(false);
        }

        // Detalle de los Items
        async Task Detalle()
        {

            string LsCodigo = string.Empty;
            string LsIdArt = string.Empty;
            string LsPrecio = string.Empty;
            string LsUnitario = string.Empty;
            string LsTotal = string.Empty;
            string LsIva = string.Empty;
            string LsDescripcion = string.Empty;
            string LsPdto = string.Empty;//campo dto
            string LsDetalleComplementarioFac = string.Empty;
            // Formats 4 and 1 print the part of the description cut off by the column width on
            // extra lines below the row.
            bool ImprimirDetalleDobleLinea = (pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete4DobleLin.Codigo | pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete1.Codigo);

            bool PreConiva = Tipodoc.preconiva;

            // Only consulted when the document type's prices include tax.
            bool mostrarVrUnitAntesdeIva = SalesCompanySett.ImprimirVrunitAntesIvaEnMovil.Value;

            int nfilaImpresa = 0;
            foreach (var item in Itemsdoc)
            {
                nfilaImpresa++;
                itart it = item as itart;
                // Description is the article detail plus the presentation when one is set.
                LsDescripcion = it.articulo.detalle;

                if (!string.IsNullOrEmpty(it.presentacion))
                {
                    LsDescripcion = LsDescripcion + " " + it.presentacion;
                }

                //Se reemplaza la Ñ para que se imprima en general para todas las maquinas
                LsDescripcion = LsDescripcion.Replace("Ñ", "N");

                LsDescripcion = LsDescripcion.Replace("ñ", "n");

                LsIdArt = it.articuloID;

                // Quantity uses "#,0.##" (e.g. 2.5 gives "2.5", 1200 gives "1,200" with the
                // current culture's separators) padded to 4 so that, with the following space, it
                // fills the 5-character "Cant " column.
                LsCodigo = it.cantidad.ToString("#,0.##").PadLeft(EncCantidadFV.Length - 1);

                // The full description is kept before it is cut, so the double-line formats can
                // print the remainder.
                LsDetalleComplementarioFac = LsDescripcion;
                // Padding before Substring guarantees the string is at least as long as the width,
                // so short descriptions are space-filled and long ones are cut, e.g. a
                // 27-character description at width 20 keeps its first 20 characters.
                LsDescripcion = LsDescripcion.PadRight(EncAnchoTDetalleFV).Substring(0, EncAnchoTDetalleFV);
                decimal vrUnitSinIva = it.vrunit;

                // With tax-inclusive prices and the flag set, the unit value is taken back out of
                // IVA and the per-unit ICO removed: vrunit 11900, piva 19, vricouni 0 gives
                // 11900/1.19 = 10000. With tax-exclusive prices the ICO is added instead, e.g.
                // 10000 + 500 = 10500; tax-inclusive without the flag keeps vrunit as stored.
                if (Tipodoc.preconiva)
                {
                    if (mostrarVrUnitAntesdeIva)
                    {
                        vrUnitSinIva = (it.vrunit / (1 + (it.piva / 100))) - it.vricouni;
                    }
                }
                else
                {
                    vrUnitSinIva = vrUnitSinIva + it.vricouni;
                }

                decimal precioSinIva = it.vrprecio;

                if (MostrarVrSubtotal & PreConiva)
                {
                    // Net price is rounded to two decimals, e.g. vrprecio 11900 at 19% gives
                    // 10000.00; otherwise the stored price prints as is.
                    precioSinIva = Math.Round(it.vrprecio / (1 + (it.piva / 100)), 2);
                }

                // "N0" prints no decimals, so fractional amounts are rounded for display only;
                // each value is right-aligned to the width of its heading.
                LsPrecio = precioSinIva.ToString("N0").PadLeft(EncVrPrecioFV.Length);

                LsPdto = it.pdto.ToString("N0").PadLeft(EncPdtoFV.Length);
                LsUnitario = (vrUnitSinIva).ToString("N0").PadLeft(EncVrunitFV.Length); 

                // The stored line total including IVA and ICO, used when MostrarVrSubtotal is off.
                decimal vrTotalLeerTotalCampo = it.vrtotal + it.vriva + it.vrico;

                // vrdto is added as stored, so its sign decides whether it lowers the figure:
                // price 10000, quantity 3 and vrdto -1500 give 28500.
                if (MostrarVrSubtotal)
                {
                    //al momento de imprimir, se recalcula el total sumado por la resta de los descuentos
                    LsTotal = ((precioSinIva * it.cantidad) + it.vrdto).ToString("N0").PadLeft(EncVrtotalFV.Length);
                }
                else
                {
                    LsTotal = vrTotalLeerTotalCampo.ToString("N0").PadLeft(EncVrtotalFV.Length);
                }

                // Only the IVA rate is shown per row, not the IVA amount.
                LsIva = it.piva.ToString("N0").PadLeft(EncPivaFV.Length);

                // Invoice rows follow the same three format branches as ColumnasFactura; an
                // invoice whose format code matches none of them prints no item rows.
                if (Tipodoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo)
                {
                    if (pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete1.Codigo)
                        CurrentPOSPrinter.PrintText(LsCodigo + " " + LsDescripcion + LsUnitario + LsTotal + LsIva);
                    else if (pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete2.Codigo)
                        CurrentPOSPrinter.PrintText(LsCodigo + " " + LsDescripcion + LsTotal + LsIva);
                    else if (pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete3.Codigo || pFormatoTiqueteVentapp == FormatosTiqueteMovil.Formatiquete4DobleLin.Codigo)
                        CurrentPOSPrinter.PrintText(LsCodigo + " " + LsDescripcion + LsPrecio + LsPdto + LsTotal + LsIva);
                }
                else if (Tipodoc.clasedoc == ClasesComprobante.Remision.Codigo)
                {
                    // Delivery notes add the article id before the description, so the row runs
                    // wider than the Detalle column's computed width.
                    CurrentPOSPrinter.PrintText(LsCodigo + " " + LsIdArt + " - " + LsDescripcion);
                }
                else
                {
                	CurrentPOSPrinter.PrintText(LsCodigo + " " + LsDescripcion + LsUnitario + LsTotal);
                }

                // The remainder is printed in chunks of at most AnchoCols characters, each
                // indented by the width of the quantity column. Example: a 27-character
                // description cut at 20 leaves 7, so one extra line is printed and the loop ends
                // when the remaining length reaches 0.
                if (ImprimirDetalleDobleLinea)
                {
                    int LnposDesc = 0;
                    LnposDesc = LsDescripcion.Length;
                    int LnRemDescrip = LsDetalleComplementarioFac.Length - LnposDesc;

                    while (LnRemDescrip > 0)
                    {
                        if (CurrentPOSPrinter.AnchoCols >= LnRemDescrip)
                        {
                            LsDescripcion = LsDetalleComplementarioFac.Substring(LnposDesc, LnRemDescrip);
                        }
                        else
                        {
                            LsDescripcion = LsDetalleComplementarioFac.Substring(LnposDesc, CurrentPOSPrinter.AnchoCols);
                        }

                        CurrentPOSPrinter.PrintText(StringHelper.Duplicate(" ", EncCantidadFV.Length) + LsDescripcion);

                        LnposDesc = LnposDesc + LsDescripcion.Length;
                        LnRemDescrip = LsDetalleComplementarioFac.Length - LnposDesc;
                    }
                }

                // Waits one second after every tenth item, i.e. after items 10, 20, 30 and so on.
                if (nfilaImpresa % 10 == 0)
                {
                    await Task.Delay(1000);
                }
            }


            // Quotations are padded with blank lines up to eight item rows, e.g. 3 items add 5
            // blank lines; 8 or more add none.
            if (Tipodoc.clasedoc == ClasesComprobante.Cotizacion.Codigo)
            {
                int nrowdiff = 8 - Itemsdoc.Count();

                if (nrowdiff > 0)
                {
                    for (int nrow = 1; nrow <= nrowdiff; nrow++)
                    {
                        CurrentPOSPrinter.PrintText("");
                    }
                }
            }

            
            // Closes the item block with a ruled line before the totals.
            CurrentPOSPrinter.DibujarLineaConRaya();
        }

        /// <summary>
        /// Prints totals, the IVA summary, payment forms, seller, DIAN resolution, signature lines,
        /// receivables, footer text, the ORIGINAL/COPIA label and the print time. Delivery notes
        /// skip the money totals and the payment forms but get their own signature block.
        /// </summary>
        void ColaFV()
        {
            if (Tipodoc.clasedoc != ClasesComprobante.Remision.Codigo)
            {
                if (SalesCompanySett.ImprimirVrDtoTotalEnMovil.Value)
                {
                    // Discounts are summed as absolute values whatever their sign; when the sum is
                    // not zero the gross subtotal is rebuilt by adding it back, e.g. vrsubtotal
                    // 28500 and discounts 1500 print Sub.Bruto $30,000 and Descuento $1,500.
                    decimal totalDesgloceDtos = Itemsdoc.Sum(it => Math.Abs(it.vrdto));

                    if (totalDesgloceDtos != 0)
                    {
                        decimal ldsubtotalConDtosTodos = Documento.vrsubtotal + totalDesgloceDtos;

                        CurrentPOSPrinter.PrintText("Sub.Bruto: " + ldsubtotalConDtosTodos.ToString("$#,0.##"), TextAlignment.Right);
                        CurrentPOSPrinter.PrintText("Descuento: " + totalDesgloceDtos.ToString("$#,0.##"), TextAlignment.Right);
                    }
                }

                decimal ldVrSubtotSinIva = Documento.vrsubtotal;

                string lsSubtotal = "";
                lsSubtotal = "Subtotal: " + ldVrSubtotSinIva.ToString("$#,0.##");

                // The subtotal line is skipped when it equals the total, since it would repeat the
                // same amount.
                if (ldVrSubtotSinIva != Documento.vrtotal)
                {
                    CurrentPOSPrinter.PrintText(lsSubtotal, TextAlignment.Right);
                }


                if (Tipodoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo)
                {
                    string lsVrIva = "Iva: " + Documento.vriva.ToString("$#,0.##");
                    CurrentPOSPrinter.PrintText(lsVrIva, TextAlignment.Right);

                    // Each withholding prints only when non-zero, without the currency symbol used
                    // by the other totals.
                    if (Documento.vrretef != decimal.Zero)
                    {
                        string lsLinea = Documento.vrretef.ToString("#,0.##");
                        string LsTitVrWorkRetef = "(-)ReteFuente: ";
                        CurrentPOSPrinter.PrintText(LsTitVrWorkRetef + lsLinea, TextAlignment.Right);
                    }

                    if (Documento.vrretei != decimal.Zero)
                    {
                        string lsLinea = Documento.vrretei.ToString("#,0.##");
                        string LsTitVrWorkRetei = "(-)ReteIva: ";
                        CurrentPOSPrinter.PrintText(LsTitVrWorkRetei + lsLinea, TextAlignment.Right);
                    }

                    if (Documento.vrreteic != decimal.Zero)
                    {
                        string lsLinea = Documento.vrreteic.ToString("#,0.##");
                        string LsTitVrWorkReteic = "(-)ReteIca: ";
                        CurrentPOSPrinter.PrintText(LsTitVrWorkReteic + lsLinea, TextAlignment.Right);
                    }
                }

                CurrentPOSPrinter.SetFontWeightBold(true);

                string lsTotal;

                var LdVrTotal = Documento.vrtotal;

                lsTotal = "Total: " + LdVrTotal.ToString("$#,0.##");

                // The total is printed bold, large and double size, right-aligned.
                CurrentPOSPrinter.PrintText(lsTotal, TextAlignment.Right, false, GenericFontSize.Font_Large, DoubleSize.Yes);
            }

            CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Large, DoubleSize.No);

            CurrentPOSPrinter.SetFuentePredeterminada();

            // The IVA summary is printed for invoices only.
            if (Tipodoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo)
            {
                CurrentPOSPrinter.PrintText(" ", TextAlignment.DefaultAlignment);
                CurrentPOSPrinter.PrintText("IMPUESTOS", TextAlignment.Center);
                CurrentPOSPrinter.PrintText("Its %IVA         BASE        IVA", TextAlignment.DefaultAlignment);

                string lsIts = string.Empty;
                string lsPiva = string.Empty;
                string lsBase = string.Empty;
                string lsVrIva = string.Empty;

                // Items are grouped by IVA rate; for each rate the row shows the item count, the
                // sum of vrtotal as base and the sum of vriva. Example: two items at 19% with
                // vrtotal 10000 and 5000 and vriva 1900 and 950 give 2, 19, 15,000 and 2,850.
                var DtImp = Itemsdoc.GroupBy(it => it.piva)
                .Select(g => new { piva = g.Key, its = g.Count(), @base = g.Sum(it => it.vrtotal), vriva = g.Sum(it => it.vriva) }).ToArray();

                foreach (var tipoimp in DtImp)
                {
                    // Custom formats "###" and "##" print nothing for zero, so a 0% rate shows as
                    // spaces in its column.
                    lsIts = tipoimp.its.ToString("###").PadLeft(3, ' ') + " ";
                    lsPiva = tipoimp.piva.ToString("##").PadLeft(4, ' ') + " ";
                    lsBase = tipoimp.@base.ToString("#,0.##").PadLeft(12, ' ');
                    lsVrIva = tipoimp.vriva.ToString("#,0.##").PadLeft(10, ' ');

                    CurrentPOSPrinter.PrintText(lsIts + lsPiva + lsBase + lsVrIva, TextAlignment.DefaultAlignment);
                }
            }


            CurrentPOSPrinter.PrintText(" ", TextAlignment.DefaultAlignment);
            CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Small, DoubleSize.No);

            if (Tipodoc.clasedoc != ClasesComprobante.Remision.Codigo)
            {
                CurrentPOSPrinter.PrintText("FORMAS DE PAGO", TextAlignment.Center);

                // Every payment line prints its form; credit forms (escuentaporcobrar) add the
                // term in days and the due date when one is set.
                foreach (var item in Itfpagosdoc)
                {
                    itfpago itf = item as itfpago;
                    CurrentPOSPrinter.PrintText("Forma de pago : " + itf.fpago.detalle, TextAlignment.DefaultAlignment);


                    if (itf.fpago.escuentaporcobrar)
                    {
                        string lsLinea;
                        lsLinea = "Plazo   : " + itf.plazo.ToString() + " dias";
                        if (itf.fechaven.HasValue)
                        {
                            lsLinea = lsLinea + " Vence   : " + itf.fechaven.Value.ToString("dd-MMM-yyyy");
                        }
                        CurrentPOSPrinter.PrintText(lsLinea, TextAlignment.DefaultAlignment);
                    }
                }
            }



            // The seller lookup may find no record, in which case the line is left out.
            if (Vendedor != null)
            {
                CurrentPOSPrinter.PrintText($"Vendedor: {Vendedor.nombrecompleto} ");
            }

            // Resolution block: number, optional date, then the authorised range with the prefix
            // before both ends, e.g. prefix FV, 1 and 5000 give "FV 1 - FV 5000".
            if (!string.IsNullOrEmpty(Tipodoc.resoldian) && !Tipodoc.resoldian.Equals(""))
            {
                string LsResolDian = "Res.DIAN: " + Tipodoc.resoldian;

                if (Tipodoc.fechresol.HasValue)
                {
                    LsResolDian = LsResolDian + " De " + Tipodoc.fechresol.Value.ToString("dd-MM-yyyy");
                }

                string LsRdiandesdeHasta = "";

                string LsPrefijs = !string.IsNullOrEmpty(Tipodoc.prefijoresol) ? Tipodoc.prefijoresol : "";

                string LsDesdeCon = !string.IsNullOrEmpty(Tipodoc.resoldesde)? Tipodoc.resoldesde : "";

                string LsHastaCon = !string.IsNullOrEmpty(Tipodoc.resolhasta) ? Tipodoc.resolhasta : "";

                LsRdiandesdeHasta = "Rango   : " + LsPrefijs + " " + LsDesdeCon + " - " +  LsPrefijs + " " + LsHastaCon;

                CurrentPOSPrinter.PrintText(LsResolDian, TextAlignment.DefaultAlignment);
                CurrentPOSPrinter.PrintText(LsRdiandesdeHasta , TextAlignment.DefaultAlignment);
            }


            // Invoices and quotations with any credit payment get receipt signature lines, each
            // padded with underscores to the full printer width.
            if (Tipodoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo | Tipodoc.clasedoc == ClasesComprobante.Cotizacion.Codigo)
            {
                if (Itfpagosdoc.Any(itf => itf.fpago.escuentaporcobrar))
                {
                    CurrentPOSPrinter.PrintText("\r\n", TextAlignment.DefaultAlignment);
                    CurrentPOSPrinter.PrintText("Recibio: ".PadRight(CurrentPOSPrinter.AnchoCols, '_'), TextAlignment.DefaultAlignment);
                    CurrentPOSPrinter.PrintText("Nombre : ".PadRight(CurrentPOSPrinter.AnchoCols, '_'), TextAlignment.DefaultAlignment);
                    CurrentPOSPrinter.PrintText("C.C.No.: ".PadRight(CurrentPOSPrinter.AnchoCols, '_'), TextAlignment.DefaultAlignment);
                }

                if (Tipodoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo)
                {
                    decimal ldVrTotalTemporal = 0;
                    // Credit payments with a positive amount; their sum is shown next to the
                    // pending balance as the amount charged to credit on this document.
                    var itchequeonota = Itfpagosdoc.Where(itf => itf.fpago.escuentaporcobrar & itf.vrfpago > 0);

                    // Pending receivables for the client, queried through the client repository
                    // with this document's identifiers; it is fetched for every invoice but
                    // printed only when credit payments exist.
                    ldVrTotalTemporal = TerceroRep.GetTotalCartera(Documento.terceroID1, Documento.tipo, Documento.numero, Documento.areadatosID, Tipodoc.clasedoc);

                    if (itchequeonota.Any())
                    {
                        decimal ldtotCheqNota = 0;
                        string lscadVrpagohoy = string.Empty;

                        if (itchequeonota.Any())
                        {
                            ldtotCheqNota = itchequeonota.Sum(itf => itf.vrfpago);
                            lscadVrpagohoy = ldtotCheqNota != 0 ? "+ " + ldtotCheqNota.ToString("$#,0.##") : "";
                        }

                        // The line is omitted when balance plus credit sum is zero, e.g. balance
                        // 50000 and credit 20000 print "CARTERA PENDIENTE: $50,000 + $20,000".
                        if (ldVrTotalTemporal + ldtotCheqNota != 0)
                        {
                            CurrentPOSPrinter.PrintText("\r\n", TextAlignment.DefaultAlignment);
                            CurrentPOSPrinter.PrintText("CARTERA PENDIENTE: " + ldVrTotalTemporal.ToString("$#,0.##") + " " + lscadVrpagohoy, TextAlignment.DefaultAlignment);
                        }
                    }
                }
            }


            // Delivery notes end with a signature line ruled with dashes across the full width.
            if (Tipodoc.clasedoc == ClasesComprobante.Remision.Codigo)
            {
                CurrentPOSPrinter.PrintText("\r\n", TextAlignment.DefaultAlignment);
                CurrentPOSPrinter.PrintText("Firma ", TextAlignment.DefaultAlignment);
                CurrentPOSPrinter.PrintText(string.Empty.PadRight(CurrentPOSPrinter.AnchoCols, '-'), TextAlignment.DefaultAlignment);
                CurrentPOSPrinter.PrintText("C.C.No ", TextAlignment.DefaultAlignment);
            }


            // The document type's footer text is printed trimmed when set.
            if (!string.IsNullOrEmpty(Tipodoc.piepagina))
            {
                CurrentPOSPrinter.PrintText("\r\n", TextAlignment.DefaultAlignment);
                CurrentPOSPrinter.PrintText(Tipodoc.piepagina.Trim(), TextAlignment.DefaultAlignment);
            }

            //Mostrar Original / Copia:
            string Strtipoorg = "ORIGINAL";

            // numimpre counts completed earlier prints: 0 prints ORIGINAL; 1 prints ORIGINAL
            // CLIENTE when the printer profile enables it, otherwise COPIA; 2 or more always print
            // COPIA.
            if (CurrentPOSPrinter.ActivarOriginalCliente & Documento.numimpre == 1)
            {
                Strtipoorg = "ORIGINAL CLIENTE";
            }
            else if (Documento.numimpre > 0)
            {
                Strtipoorg = "COPIA";
            }

            CurrentPOSPrinter.PrintText(" ", TextAlignment.DefaultAlignment);
            CurrentPOSPrinter.SetFontPrintX(GenericFontSize.Font_Large, DoubleSize.No);
            CurrentPOSPrinter.SetFontWeightBold(true);
            CurrentPOSPrinter.PrintText(Strtipoorg, TextAlignment.Center);
            

            CurrentPOSPrinter.SetFuentePredeterminada();

            CurrentPOSPrinter.PrintText("\r\n", TextAlignment.DefaultAlignment);
            // Stamps the moment of printing, separate from the document date in the header.
            CurrentPOSPrinter.PrintText(DateTime.Now.ToString("dd-MMM-yy hh:mm:ss tt"), TextAlignment.Left);

            if (Tipodoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo)
            {
                // Invoices also print the version code and two blank lines before the cut mark.
                string Lswww = string.Format("www.vendor.example | V {0}", versionCode);
                CurrentPOSPrinter.PrintText(Lswww, TextAlignment.DefaultAlignment);

                CurrentPOSPrinter.PrintText(" ", TextAlignment.DefaultAlignment);
                CurrentPOSPrinter.PrintText(" ", TextAlignment.DefaultAlignment);
            }

            CurrentPOSPrinter.PrintText("---- Cut Here ----", TextAlignment.Center);
            CurrentPOSPrinter.PrintText("\r\n", TextAlignment.DefaultAlignment);
        }

        /// <summary>
        /// Values longer than maxChars are cut and get ".." appended, so an 18-character limit
        /// yields at most 20 characters.
        /// </summary>
        public string Truncate(string value, int maxChars)
        {
            return value.Length <= maxChars ? value : value.Substring(0, maxChars) + "..";
        }

        /// <summary>
        /// Returns false, without touching the print counter, when the printer fails to initialise.
        /// The using block disposes PrintSocket once the page is finished, and only then is the
        /// counter written.
        /// </summary>
        public async Task<bool> ImprimirDocumento()
        {
            await Initialize();
            using (CurrentPOSPrinter.PrintSocket)
            {
                if (CurrentPOSPrinter.Inicializar())
                {
                    // One-second pauses separate initialisation and each printed section.
                    await Task.Delay(1000);
                    Encabezado();

                    await Task.Delay(1000);
                    await Detalle();

                    await Task.Delay(1000);

                    ColaFV();

                    await Task.Delay(1000);
                    CurrentPOSPrinter.FinalizarPagina();
                }
                else
                {
                    return false;
                }
            }

            try
            {
                // The incremented counter makes the next print of this document show ORIGINAL
                // CLIENTE or COPIA.
                Documento.numimpre = Documento.numimpre + 1;
                DocumentoRep.Update(Documento);
                UoW.Save();
            }
            catch (Exception ex)
            {
                // Save failures are rethrown with the original exception kept as the inner
                // exception; the ticket has already been printed at this point.
                throw new Exception("Error guardando número de impresiones del documento", ex);
            }
            return true;
        }
    }
}
