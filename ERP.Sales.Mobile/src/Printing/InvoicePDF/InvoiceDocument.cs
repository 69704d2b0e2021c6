/*
 * Builds a PDF quotation for one stored sales document with QuestPDF. GeneratePDF loads the
 * document, client, salesperson and company through the unit of work into public properties, then
 * passes Compose to Document.Create. The header, content and table methods read those properties,
 * and ComposeTable also queries the unit of work once per line for the product description.
 * Compose and its helpers therefore depend on GeneratePDF having run first; if Compose is called
 * alone, Documento is null and the first access throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using QuestPDF.Fluent;
using QuestPDF.Drawing;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using System.Net;
using Fennetix.Common.Data.Core.Repositories;
using Microsoft.EntityFrameworkCore.Internal;

namespace ERP.Sales.Mobile.Printing.InvoicePDF
{
    public class InvoiceDocument : IDocument
    {
        /// <summary>
        /// Id of the documento row to print. It is fixed at construction and read only by
        /// GeneratePDF.
        /// </summary>
        private int _documentID;
        private IUnitOfWork _uow { get; set; }
        public documento Documento { get; set; }
        public tipodoc Tipodoc { get; set; }
        /// <summary>
        /// Itemsdoc and Itfpagosdoc read Documento each time they are enumerated, so they throw
        /// until GeneratePDF has set Documento.
        /// </summary>
        public IEnumerable<itart> Itemsdoc => Documento.itarts.AsEnumerable();
        public IEnumerable<itfpago> Itfpagosdoc => Documento.itfpagos.AsEnumerable();
        public tercero TerceroCliente { get; set; }
        public tercero Vendedor { get; set; }
        public empresa Empresa { get; set; }
        public InvoiceDocument(IUnitOfWork uow,int documentID)
        {
            _uow = uow;
            _documentID = documentID;
        }

        public async Task<byte[]> GeneratePDF()
        {
            var documentRepository = (IDocumentoRepository)_uow.GetRepository<documento>();
            var terceroRep = (ITerceroRepository)_uow.GetRepository<tercero>();
            // A missing document returns null instead of a PDF, so callers must check for a null
            // byte array before saving or sharing it.
            Documento = await documentRepository.GetWithDetailsAsync(_documentID, true, true, true, true, true, false, false, false, false, false, true, false, false);
            if (Documento == null)
                return null;
            // This dereferences Documento.tipodoc, so the loaded document must carry its tipodoc
            // navigation or this line throws.
            Tipodoc = _uow.GetRepository<tipodoc>().Get(td => td.codigo.Equals(Documento.tipodoc.codigo));
            TerceroCliente = terceroRep.Get(ter => ter.id.Equals(Documento.terceroID1));
            // Assigns the client's city onto the loaded client entity. It throws if no tercero
            // matches terceroID1.
            TerceroCliente.ciudad = _uow.GetRepository<ciudad>().Get(ciu => ciu.codigo.Equals(TerceroCliente.ciudadID));
            Vendedor = terceroRep.Get(vend => vend.id.Equals(Documento.vendedorID));
            Empresa = _uow.GetRepository<empresa>().Get(e => e.id == Documento.empresaID);
            // The data lookups above must finish before this point, because every Compose helper
            // reads the properties they set.
            return Document.Create(container =>
            {
                Compose(container);
            }).GeneratePdf();
        }

        public DocumentMetadata GetMetadata() => DocumentMetadata.Default;

        /// <summary>
        /// Uses a single page template with 50-point margins. Content that overflows flows onto
        /// further pages, and the footer prints the page position as, for example, "2 / 3".
        /// </summary>
        public void Compose(IDocumentContainer container)
        {
            container
                .Page(page =>
                {
                    page.DefaultTextStyle(x => x.FontFamily("Arial"));
                    page.Margin(50);
                    page.Header().Element(ComposeHeader);
                    page.Content()
                        .Element(ComposeContent);
                    page.Footer()
                        .AlignCenter()
                        .Text(x =>
                        {
                            x.CurrentPageNumber();
                            x.Span(" / ");
                            x.TotalPages();
                        });
                });
        }

        private void ComposeHeader(IContainer container)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadData("https://vendor.example/wp-content/uploads/2018/04/logo-azul.png");
                }
            }
            catch
            {
            }
            // The title shows the document number in blue at size 20, with the document date in
            // the short date pattern of the current culture beneath it.
            container.Row(row =>
            {
                row.RelativeItem().Column(Column =>
                {
                    Column.Item().Text($"Cotización #{Documento.numero}")
                        .FontSize(20).SemiBold().FontColor("#2196f3");
                    Column.Item().Text(text =>
                        {
                            text.Span("Fecha creación: ").SemiBold();
                            text.Span($"{Documento.fecha:d}");
                        });
                });
            });
        }

        private void ComposeContent(IContainer container)
        {
            // The seller block combines the company's short name and address with the
            // salesperson's own email and phone.
            var sellerAddress = new Address()
            {
                ThirdName = Empresa.nombrec,
                Email = Vendedor.email,
                Phone = Vendedor.telefono,               
                City = null,
                State = null,
                Street = Empresa.direccion
            };
            var customerAddress = new Address()
            {
                ThirdName = TerceroCliente.nombrecompleto,
                Email = TerceroCliente.email,
                Phone = TerceroCliente.telefono,                
                City = null,
                State = null,
                Street = TerceroCliente.direccion,
            };
            // The totals come from the stored document values and are not recomputed from the
            // lines. With "#,0.##" and comma grouping, 1234567.5 prints as "$1,234,567.5" and 1000
            // prints as "$1,000".
            container.PaddingVertical(40).Column(column =>
            {
                column.Spacing(20);

                column.Item().Row(row =>
                {
                    row.RelativeItem().Component(new AddressComponent("De", sellerAddress));
                    row.ConstantItem(50);
                    row.RelativeItem().Component(new AddressComponent("Para", customerAddress));
                });

                column.Item().Element(ComposeTable);
                column.Item().PaddingRight(5).AlignRight().Text($"Subtotal: ${Documento.vrsubtotal:#,0.##}")
                    .FontSize(15).Medium();
                column.Item().PaddingRight(5).AlignRight().Text($"IVA: ${Documento.vriva:#,0.##}")
                    .FontSize(15).Medium();
                column.Item().PaddingRight(5).AlignRight().Text($"Total: ${Documento.vrtotal:#,0.##}")
                    .FontSize(20).SemiBold();
                // Each observation box is added only when its text is non-blank.
                if (!string.IsNullOrWhiteSpace(Documento.observac))
                    column.Item().PaddingTop(25).Element(ComposeObservation1);

                if (!string.IsNullOrWhiteSpace(Documento.observac2))
                    column.Item().PaddingTop(25).Element(ComposeObservation2);
            });
        }

        private void ComposeTable(IContainer container)
        {
            var headerStyle = TextStyle.Default.SemiBold();
            container.Table(table =>
            {
                // A fixed 25-point index column comes first. The remaining width is shared 4 : 1 :
                // 1.7 : 1.7 : 1 among product, quantity, unit price, total and tax rate.
                table.ColumnsDefinition(columns =>
                {
                    columns.ConstantColumn(25);
                    columns.RelativeColumn(4);
                    columns.RelativeColumn(1);
                    columns.RelativeColumn(1.7f);
                    columns.RelativeColumn(1.7f);
                    columns.RelativeColumn(1);
                });

                table.Header(header =>
                {
                    header.Cell().Text("#");
                    header.Cell().Text("Producto").Style(headerStyle);
                    header.Cell().AlignRight().Text("Cantidad").Style(headerStyle);
                    header.Cell().AlignRight().Text("Precio unit").Style(headerStyle);
                    header.Cell().AlignRight().Text("Total").Style(headerStyle);
                    header.Cell().AlignRight().Text("IVA").Style(headerStyle);

                    // An empty cell spanning all six columns draws the black rule under the header
                    // row.
                    header.Cell().ColumnSpan(6)
                        .PaddingTop(5)
                        .BorderBottom(1).BorderColor(Colors.Black);
                });

                foreach (var item in Itemsdoc)
                {
                    // One repository query runs per line, matching the product by codigo. A
                    // missing product makes .detalle throw.
                    var articuloDesc = _uow.GetRepository<articulo>().Get(e => e.codigo == item.articuloID).detalle;
                    // Per-unit tax is the line tax divided by quantity, and a zero quantity leaves
                    // it at 0 to avoid division by zero. For example, vrunit 100, vriva 38 and
                    // cantidad 2 give porcIVA 19, so the unit price prints as $119.
                    decimal porcIVA = 0;
                    if (item.cantidad != 0)
                    {
                        porcIVA = item.vriva / item.cantidad;
                    }
                    var precioUnitarioIVA = item.vrunit + porcIVA;

                    // The cell style is shared by all six cells in the row: a light grey bottom
                    // border with 5 points of vertical and 3 of horizontal padding.
                    Func<IContainer, IContainer> ko = containerx =>
                    {
                        return containerx.BorderBottom(1)
                                .BorderColor(Colors.Grey.Lighten2)
                                .PaddingVertical(5)
                                .PaddingHorizontal(3);
                    };
                    // IndexOf rescans Itemsdoc from the start for each row, and adding 1 makes the
                    // row numbers start at 1.
                    table.Cell().Element(ko).Text($"{Itemsdoc.IndexOf(item) + 1}").FontSize(10);
                    table.Cell().Element(ko).Text($"{item.articuloID} - {articuloDesc}").FontSize(10);
                    table.Cell().Element(ko).AlignRight().Text($"{item.cantidad:#,0.##}").FontSize(10);
                    table.Cell().Element(ko).AlignRight().Text($"${precioUnitarioIVA:#,0.##}").FontSize(10);
                    // The line total includes tax. For example, vrtotal 200 with vriva 38 prints
                    // $238, and vriva 0 prints vrtotal unchanged.
                    table.Cell().Element(ko).AlignRight().Text($"${(item.vriva == 0 ? item.vrtotal : (item.vrtotal + item.vriva)):#,0.##}").FontSize(10);
                    // The tax rate is printed as stored, followed by " %".
                    table.Cell().Element(ko).AlignRight().Text($"{item.piva} %").FontSize(10);
                }
            });
        }

        /// <summary>
        /// Draws the first observation as a grey box, and ShowEntire keeps the box from splitting
        /// across pages.
        /// </summary>
        private void ComposeObservation1(IContainer container)
        {
            container
                .ShowEntire()
                .Background("#eeeeee")
              .Padding(10)
              .Column(column =>
              {
                  column.Spacing(5);
                  column.Item().Text("Primera Observación").FontSize(14).SemiBold();
                  column.Item().Text(Documento.observac);
              });
        }
        /// <summary>
        /// Draws the second observation with the same layout as ComposeObservation1, reading
        /// observac2.
        /// </summary>
        private void ComposeObservation2(IContainer container)
        {
            container
                .ShowEntire()
                .Background("#eeeeee")
              .Padding(10)
              .Column(column =>
              {
                  column.Spacing(5);
                  column.Item().Text("Segunda Observación").FontSize(14).SemiBold();
                  column.Item().Text(Documento.observac2);
              });
        }
    }
}
