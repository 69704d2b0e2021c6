/*
 * Holds one product transaction row for binding, with an editable cost and a bindable collection
 * of links. ParsedCost starts from the Cost column on first read. Each set of ParsedCost stores
 * the new value, calls the OnChangedCost callback with this row, and then raises a property change
 * notification. Cost itself is never changed by that setter.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class GetSeriesChangeProductTransactionsResult : ERP.Database.Views.BaseViewItem
    {
        private decimal? _parsedCost;
        /// <summary>
        /// Optional callback that receives this row whenever ParsedCost is set. It runs before the
        /// ParsedCost notification.
        /// </summary>
        public Action<GetSeriesChangeProductTransactionsResult> OnChangedCost { get; set; }

        public decimal ParsedCost
        {
            get
            {
                // Seeded from Cost only on the first read, so changing Cost afterwards does not
                // affect an existing ParsedCost.
                if ( !_parsedCost.HasValue )
                {
                    _parsedCost = Cost;
                }

                return _parsedCost.Value;
            }
            set
            {
                _parsedCost = value;
                // If no callback is assigned, the setter only stores the value and notifies.
                if ( OnChangedCost != null )
                    OnChangedCost( this );
                NotifyPropertyChanged( "ParsedCost" );
            }
        }

        public int ProductTransactionId { get; set; }
        public int? CustomerId { get; set; }
        public int? SupplierId { get; set; }
        public int? HolderDepositId { get; set; }
        public int DepositId { get; set; }
        public int TransactionTypeId { get; set; }
        public int StateId { get; set; }
        public int SeriesId { get; set; }
        public int Id { get; set; }
        public int ProductGroupId { get; set; }
        public int ProductId { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public int? SalesOrderRowId { get; set; }

        public string TransactionTypeDescription { get; set; }
        public string DocumentNumber { get; set; }
        public int RowNumber { get; set; }
        public DateTime DocumentDate { get; set; }
        public string DepositCode { get; set; }
        public string DepositDescription { get; set; }
        public string HolderCode { get; set; }
        public string HolderName1 { get; set; }
        public string DocumentNumberFullName { get; set; }
        public string OrderNumber { get; set; }
        public string ProductGroupDescription { get; set; }
        public string ProductCode { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public decimal MainQuantity { get; set; }
        public int ProductGroupDecimalsNumber { get; set; }
        public int ProductGroupPriceDecimalsNumber { get; set; }
        public string MainMeasureUnitCode { get; set; }

        public string SeriesCode { get; set; }
        public string SeriesDescription { get; set; }

        public bool IsLinked { get; set; }

        public decimal Cost { get; set; }

        private ObservableCollection<ProductTransactionRowLink> _links;
        /// <summary>
        /// Not lazily created, unlike the other collections, so it stays null until it is assigned.
        /// Each assignment raises a notification for Links.
        /// </summary>
        public ObservableCollection<ProductTransactionRowLink> Links
        {
            get
            {
                return _links;
            }
            set
            {
                _links = value;
                this.NotifyPropertyChanged( "Links" );
            }
        }
    }
}
