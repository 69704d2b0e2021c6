using ERP.Database;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// One invoice payment of the invoice payments check, with its customer, its agents and the
    /// invoice's rows with their commissions.
    /// </summary>
    public class InvoicePaymentsCheckItem : BaseViewItem
    {
        private bool _showSaveButton;

        public InvoicePayment InvoicePayment { get; set; }
        public string CustomerFullName { get; set; }
        public string SalesAgentFullName { get; set; }
        public string SalesAgent2FullName { get; set; }
        public int ParsedPriceDecimalsNumber { get; set; }
        public List<InvoicePaymentsCheckRowItem> InvoicePaymentsCheckRowItems { get; set; } = new List<InvoicePaymentsCheckRowItem>();

        /// <summary>
        /// The payment's paid flag; a change shows the row's save button until it is saved.
        /// </summary>
        public bool HasBeenPayed
        {
            get => InvoicePayment.HasBeenPayed;
            set
            {
                InvoicePayment.HasBeenPayed = value;
                ShowSaveButton = true;
                NotifyPropertyChanged(nameof(HasBeenPayed));
            }
        }

        public bool ShowSaveButton
        {
            get => _showSaveButton;
            set
            {
                _showSaveButton = value;
                NotifyPropertyChanged(nameof(ShowSaveButton));
            }
        }

        /// <summary>
        /// Both agents' commissions over all the invoice's rows.
        /// </summary>
        public decimal? CommissionSum => InvoicePaymentsCheckRowItems.Sum(x => x.SalesAgentCommission.GetValueOrDefault() + x.SalesAgent2Commission.GetValueOrDefault());
    }
}
