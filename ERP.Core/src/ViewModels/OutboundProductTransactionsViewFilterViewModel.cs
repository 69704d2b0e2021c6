/*
 * Holds the criteria of the outbound documents list and turns them into predicates over
 * OutboundProductTransactionItem that the list applies. Plain fields match the shared
 * MixedFilterString against a text column. Advanced fields compare a column with one of the
 * nullable properties and let every item through while that property is null. Each predicate reads
 * the properties when it is evaluated, not when it is built, so setting StartDate or ProductId
 * changes the result without rebuilding the fields. Which customer fields exist depends on
 * TransactionTypeModel at the first read of FilterableFields, so the constructor sets the type
 * before anything can read that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Database.Views;
using ERP.Domain.Helpers;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filter of the outbound documents list, as the inbound list's filter: number, dates,
    /// deposit, customer, carrier, trip, product, production order row and series.
    /// </summary>
    public class OutboundProductTransactionsViewFilterViewModel : BaseViewFilterViewModel<OutboundProductTransactionItem>
    {
        /// <summary>
        /// Stays null until FilterableFields is first read. After that the same list is returned,
        /// even if TransactionTypeModel changes later.
        /// </summary>
        private List<FilterableViewField<OutboundProductTransactionItem>> _filterableFields;
        private UserControl _advancedFilter;
        private Func<Task> _filterAction;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _depositId;
        private int? _holderId;
        private int? _carrierId;
        private int? _productId;
        private int? _productionOrderRowId;

        public DynaTransactionTypeModel TransactionTypeModel { get; set; }

        /// <summary>
        /// Built once, on first read: the customer entries only when the transaction type's
        /// holder is a customer, one entry per series when series are in use.
        /// </summary>
        public override List<FilterableViewField<OutboundProductTransactionItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableViewField<OutboundProductTransactionItem>>();
                    // Matches when the document number contains the mixed filter text. For
                    // example, "12" matches "A-0120".
                    _filterableFields.Add(new FilterableViewField<OutboundProductTransactionItem>(item => item.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")));
                    // The bounds are inclusive: with StartDate and EndDate both on 5 March, an
                    // item dated exactly 5 March passes both fields, and a null bound leaves that
                    // side open.
                    _filterableFields.Add(new FilterableViewField<OutboundProductTransactionItem>(item => StartDate == null || item.DocumentDate >= StartDate, App.Resources.GetByKey("Entities.Default.Properties.From.Label"), isAdvanced: true));
                    _filterableFields.Add(new FilterableViewField<OutboundProductTransactionItem>(item => EndDate == null || item.DocumentDate <= EndDate, App.Resources.GetByKey("Entities.Default.Properties.To.Label"), isAdvanced: true));
                    _filterableFields.Add(new FilterableViewField<OutboundProductTransactionItem>(item => DepositId == null || item.DepositId == DepositId, App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"), isAdvanced: true));
                    _filterableFields.Add(new FilterableViewField<OutboundProductTransactionItem>(item => item.DepositDescription.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label")));

                    // Without a transaction type, or when its holder is not a customer, the list
                    // has no customer fields at all, so HolderId then narrows nothing.
                    if (TransactionTypeModel != null && TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        _filterableFields.Add(new FilterableViewField<OutboundProductTransactionItem>(item => HolderId == null || item.CustomerId == HolderId, App.Resources.GetByKey("Entities.ProductTransaction.Properties.Customer.Label"), isAdvanced: true));
                        _filterableFields.Add(new FilterableViewField<OutboundProductTransactionItem>(item => item.HolderName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.CustomerFilter.Label")));
                    }

                    _filterableFields.Add(new FilterableViewField<OutboundProductTransactionItem>(item => CarrierId == null || item.CarrierId == CarrierId, App.Resources.GetByKey("Entities.ProductTransaction.Properties.Carrier.Label"), isAdvanced: true));
                    _filterableFields.Add(new FilterableViewField<OutboundProductTransactionItem>(item => item.CarrierDescription.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.CarrierFilter.Label")));
                    _filterableFields.Add(new FilterableViewField<OutboundProductTransactionItem>(item => item.TripDocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.TripDocumentNumber.Label")));
                    // A document matches when any of its rows is of the product, or of the production
                    // order row, chosen.
                    _filterableFields.Add(new FilterableViewField<OutboundProductTransactionItem>(item => ProductId == null || item.OutboundProductTransactionRowItems.Any(x => x.ProductId == ProductId), App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.Product.Label"), isAdvanced: true));
                    // This works the same way as the product field, but it compares each row's
                    // ProductionOrderRowId.
                    _filterableFields.Add(new FilterableViewField<OutboundProductTransactionItem>(item => ProductionOrderRowId == null || item.OutboundProductTransactionRowItems.Any(x => x.ProductionOrderRowId == ProductionOrderRowId), App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label"), isAdvanced: true));

                    if (SeriesHelpers.HasSeries)
                    {
                        // Each series adds its own field, built at the moment the field list is
                        // created.
                        SeriesHelpers.IterateSeries(series =>
                        {
                            // An item with no series never matches any series field. The fields
                            // start inactive and share the "Series" group, so they narrow the list
                            // only once a user turns them on.
                            _filterableFields.Add(new FilterableViewField<OutboundProductTransactionItem>(item => item.SeriesId != null && item.SeriesId == series.Id, series.Description, isActive: false, group: "Series"));
                        });
                    }
                }

                return _filterableFields;
            }
        }

        public override UserControl AdvancedFilter
        {
            get
            {
                // The advanced filter control is created once and receives this view model, so it
                // edits these same properties.
                if (_advancedFilter == null)
                {
                    _advancedFilter = new OutboundProductTransactionsViewAdvancedFilter(this);
                }
                return _advancedFilter;
            }
        }

        public override Func<Task> FilterAction
        {
            get { return _filterAction; }
            // FilterAction only stores the delegate; it is what runs the list's filtering when the
            // criteria are applied.
            set { _filterAction = value; }
        }

        /// <summary>
        /// StartDate, like every criterion setter below, only raises the change notification.
        /// Filtering runs when FilterAction is invoked, not on each change.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                NotifyPropertyChanged();
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                NotifyPropertyChanged();
            }
        }

        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged();
            }
        }

        public int? HolderId
        {
            get => _holderId;
            set
            {
                _holderId = value;
                NotifyPropertyChanged();
            }
        }

        public int? CarrierId
        {
            get => _carrierId;
            set
            {
                _carrierId = value;
                NotifyPropertyChanged();
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged();
            }
        }

        public int? ProductionOrderRowId
        {
            get => _productionOrderRowId;
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged();
            }
        }

        public OutboundProductTransactionsViewFilterViewModel(Func<Task> filterAction, DynaTransactionTypeModel transactionTypeModel)
        {
            // Both values are stored before InitializeViewModel and LoadUserFilterableFields run,
            // so any read of FilterableFields during those calls already sees the transaction
            // type.
            FilterAction = filterAction;
            TransactionTypeModel = transactionTypeModel;

            InitializeViewModel();
            LoadUserFilterableFields();
        }

        /// <summary>
        /// This is empty because the criteria need no setup: they are plain properties read by the
        /// predicates.
        /// </summary>
        public override void InitializeViewModel()
        {
        }

        public override void CleanUpProperties()
        {
            // The base clears its own state first. Each advanced criterion is then set to null,
            // which makes its predicate pass every item and raises a notification for each one.
            base.CleanUpProperties();
            HolderId = null;
            CarrierId = null;
            StartDate = null;
            EndDate = null;
            DepositId = null;
            ProductId = null;
            ProductionOrderRowId = null;
        }
    }
}
