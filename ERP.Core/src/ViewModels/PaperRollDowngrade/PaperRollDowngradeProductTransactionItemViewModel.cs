/*
 * Wraps a group of paper roll downgrade rows as one movement line. Product and deposit details are
 * read from the first row. Quantity and roll count are added up over all rows. A percentage
 * discount sets the discounted unit value and notifies the UI of both changes.
 */
using ERP.Database;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.PaperRollDowngrade
{
    public class PaperRollDowngradeProductTransactionItemViewModel : BaseViewItem
    {
        #region Properties

        public List<GetPaperRollDowngradeResult> Items { get; set; }
        /// <summary>
        /// Each First() throws on an empty list, so the item needs at least one row. The group's
        /// rows share these fields, so reading only the first row is enough.
        /// </summary>
        public int ProductId => Items.Select(x => x.ProductId).First();
        public int DepositId => Items.Select(x => x.DepositId).First();
        public string DepositCode => Items.Select(x => x.DepositCode).First();
        public string DepositDescription => Items.Select(x => x.DepositDescription).First();
        public string ProductCode => Items.Select(x => x.ProductCode).First();
        public string ProductDescription1 => Items.Select(x => x.ProductDescription1).First();
        public decimal? ProductDimension1 => Items.Select(x => x.ProductDimension1).First();
        public int? ProductGrammage => Items.Select(x => x.ProductGrammage).First();
        /// <summary>
        /// Sum of all roll quantities, while UdcNumber is the number of rolls in the group.
        /// </summary>
        public decimal MainQuantity => Items.Sum(x => x.Quantity);
        public int UdcNumber => Items.Count;
        public decimal InvoiceValuePerUnit => Items.Select(x => x.InvoiceValuePerUnit).First();
        private decimal _discount;
        public decimal Discount
        {
            get => _discount;
            set
            {
                _discount = value;
                NotifyPropertyChanged("Discount");
                // DiscountedInvoiceValuePerUnit has no setter of its own, so it is refreshed here
                // whenever the discount changes.
                NotifyPropertyChanged("DiscountedInvoiceValuePerUnit");
            }
        }
        /// <summary>
        /// Example: a unit value of 10.5 with a Discount of 20 gives 10.5 * 80 / 100 = 8.4, rounded
        /// to four decimals.
        /// </summary>
        public decimal DiscountedInvoiceValuePerUnit => Math.Round(InvoiceValuePerUnit * (100 - Discount) / 100, 4);

        #endregion

        #region Constructor
        public PaperRollDowngradeProductTransactionItemViewModel(List<GetPaperRollDowngradeResult> items)
        {
            Items = items;
        }
        #endregion
    }
}
