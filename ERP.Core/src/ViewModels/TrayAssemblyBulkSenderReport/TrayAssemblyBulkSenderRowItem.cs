/*
 * One document line in the tray assembly bulk send report. It holds product, quantity, unit, order
 * and reference values, together with two decimal place counts. Nothing in this type applies those
 * counts itself.
 */
using ERP.Database.Views;

namespace ERP.Core.ViewModels.TrayAssemblyBulkSenderReport
{
    public class TrayAssemblyBulkSenderRowItem : BaseViewItem
    {
        public string ProductFullName { get; set; }
        public string ProductCustomerReference { get; set; }
        public string MainMeasureUnit { get; set; }
        public decimal MainQuantity { get; set; }
        public string InvoiceMeasureUnit { get; set; }
        public decimal InvoiceQuantity { get; set; }
        public string OrderFullName { get; set; }
        public string Reference { get; set; }
        public int DecimalsNumber { get; set; }
        public int PriceDecimalsNumber { get; set; }
    }
}
