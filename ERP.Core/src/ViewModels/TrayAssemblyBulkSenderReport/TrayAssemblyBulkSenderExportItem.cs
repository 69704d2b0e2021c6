/*
 * A flat export row for the tray assembly bulk send report. Each instance repeats the document
 * header values alongside the values of one document line, so a document with three lines becomes
 * three rows with the same header.
 */
using ERP.Database.Views;
using System;

namespace ERP.Core.ViewModels.TrayAssemblyBulkSenderReport
{
    public class TrayAssemblyBulkSenderExportItem : BaseViewItem
    {
        // Testata del documento 
        public string DocumentNumber { get; set; }
        public DateTime DocumentDate { get; set; }
        public DateTime? TransportDateTime { get; set; }
        public string TransactionTypeDescription { get; set; }
        public string HolderCode { get; set; }
        public string HolderName { get; set; }
        public string InvoiceCustomerCode { get; set; }
        public string InvoiceCustomerName { get; set; }
        public string InvoiceCustomerFullName
        {
            get
            {
                // If either the code or the name is null, empty or whitespace, an empty string is
                // returned instead of a half-built label. For example, "C01" and "Shop" give "C01
                // - Shop", while "C01" and "" give "".
                if (string.IsNullOrWhiteSpace(InvoiceCustomerCode) || string.IsNullOrWhiteSpace(InvoiceCustomerName))
                {
                    return string.Empty;
                }
                return InvoiceCustomerCode + " - " + InvoiceCustomerName;
            }
        }
        public string SeriesDescription { get; set; }
        // Riga del documento
        public string ProductFullName { get; set; }
        /// <summary>
        /// The fields below mirror TrayAssemblyBulkSenderRowItem, without its decimal counts.
        /// </summary>
        public string ProductCustomerReference { get; set; }
        public string MainMeasureUnit { get; set; }
        public decimal MainQuantity { get; set; }
        public string InvoiceMeasureUnit { get; set; }
        public decimal InvoiceQuantity { get; set; }
        public string OrderFullName { get; set; }
        public string Reference { get; set; }
    }
}
