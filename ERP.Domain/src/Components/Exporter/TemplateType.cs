/*
 * Lists three template kinds, valued 0 to 2 by declaration order.
 */
namespace ERP.Domain.Components.Exporter
{
    public enum TemplateType
    {
        Crystals,
        Pdfs,
        ZEBRA
    }
}
