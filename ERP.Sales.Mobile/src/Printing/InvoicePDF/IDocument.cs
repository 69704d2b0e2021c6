/*
 * Contract for a QuestPDF document: its metadata, plus composing its content into a container.
 */
using QuestPDF.Drawing;
using QuestPDF.Infrastructure;

namespace ERP.Sales.Mobile.Printing.InvoicePDF;

public interface IDocument
{
    DocumentMetadata GetMetadata();
    void Compose(IDocumentContainer container);
}
