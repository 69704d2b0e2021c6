/*
 * Carries one tray assembly report row derived from BaseViewItem: parties, outbound document,
 * product, quantity, order, invoicing type and cost figures. Three read-only members turn stored
 * values into localized text on each read.
 */
using ERP.Database.Views;
using Infralution.Localization.Wpf.Properties;
using System;

namespace ERP.Database
{
    public class GetTrayAssemblyReportResult : BaseViewItem
    {
        #region Properties

        public int ProductTransactionRowId { get; set; }
        public int? SupplierId { get; set; }
        public string SupplierFullName { get; set; }
        public int? CustomerId { get; set; }
        public string CustomerFullName { get; set; }
        public string DestinationFullName { get; set; }
        public string OutboundDocNumber { get; set; }
        public DateTime OutboundDocDate { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription1 { get; set; }
        public string ProductDescription2 { get; set; }
        public string ProductDescription3 { get; set; }
        public decimal? Quantity { get; set; }
        public string OrderFullName { get; set; }
        public string InvoicingType { get; set; }
        /// <summary>
        /// The stored InvoicingType string is itself the resource key, so the text shown is
        /// whatever the resources hold under that key for the current UI culture.
        /// </summary>
        public string InvoicingTypeResx { get => Resources.ResourceManager.GetString(InvoicingType); }
        public bool IsGeneric { get; set; }
        /// <summary>
        /// Looks up the shared Yes or No button text on every read, so the display follows
        /// IsGeneric as it stands at that moment.
        /// </summary>
        public string IsGenericResx { get => this.IsGeneric ? Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text") : Resources.ResourceManager.GetString("Default.Actions.No.Button.Text"); }
        public decimal? InboundTrayAssemblyCost { get; set; }
        public decimal? OutboundPrice { get; set; }
        public decimal? PriceTypeValue { get; set; }
        public decimal? TrayAssemblyCost { get; set; }
        public bool AreAssemblyCostEqual { get; set; }
        /// <summary>
        /// Same Yes or No lookup keyed on the stored AreAssemblyCostEqual flag; nothing here
        /// compares the cost figures themselves.
        /// </summary>
        public string AreAssemblyCostEqualResx { get => this.AreAssemblyCostEqual ? Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text") : Resources.ResourceManager.GetString("Default.Actions.No.Button.Text"); }

        #endregion
    }
}
