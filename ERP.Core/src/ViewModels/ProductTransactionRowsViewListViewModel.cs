/*
 * Lists product transaction rows in a paged, sorted grid and narrows them by the criteria held in
 * BaseFilterModel. The constructor sets up a Paginator over the row DbSet with a two-field sorter.
 * Filter and FilterAsync each reset the query builder and turn every filled criterion into an
 * expression. They then choose the page and sort direction and hand the list to the inherited
 * BuildList or BuildListAsync. The two methods share the same criteria logic and differ only in
 * that final call, and ClearFilter drops both filter models so BaseFilterModel recreates an empty
 * one on its next read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductTransactionRows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Models;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The inherited base supplies Paginator, DbSet, BuildList and BuildListAsync. This class
    /// supplies the entity-to-model mapping and the filter expressions.
    /// </summary>
    public class ProductTransactionRowsViewListViewModel : BaseViewListViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {

        /// <summary>
        /// Filter and FilterAsync assign this field directly while scanning criteria, so those
        /// passes raise no IsFiltering notification. Only the IsFiltering setter notifies.
        /// </summary>
        public bool _isFiltering;
        /// <summary>
        /// Mirrors the sort direction chosen by the last filter pass. It is true when both sort
        /// fields are descending.
        /// </summary>
        bool _isDesc;
        /// <summary>
        /// Holds the criteria the filter methods read. It is null before its first read and again
        /// after ClearFilter.
        /// </summary>
        ProductTransactionRowFilterModel _baseFilterModel;
        IFilterModel<ProductTransactionRow, IGenericTable<ITableField>> _filterModel;
        ProductTransactionModel _model;
        TransactionTypeModel _transactionTypeModel;
        public bool IsFiltering { get => _isFiltering; set { _isFiltering = value; NotifyPropertyChanged(nameof(IsFiltering)); } }
        public bool IsDesc { get => _isDesc; set { _isDesc = value; NotifyPropertyChanged(nameof(IsDesc)); } }

        public ProductTransactionRowFilterModel BaseFilterModel
        {
            // The coalescing assignment makes the getter create and keep an empty filter model.
            // The filter methods can therefore read criteria without a null check, including right
            // after ClearFilter.
            get => _baseFilterModel = _baseFilterModel ?? new ProductTransactionRowFilterModel();
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged(nameof(BaseFilterModel));
            }
        }

        public override IFilterModel<ProductTransactionRow, IGenericTable<ITableField>> FilterModel
        {
            get => _filterModel;
            set
            {
                _filterModel = value;
                NotifyPropertyChanged(nameof(FilterModel));
            }
        }
        /// <summary>
        /// Forwards any change event to the current filter model's callback. It dereferences
        /// _filterModel, so FilterModel must be assigned and not cleared by ClearFilter when an
        /// event arrives.
        /// </summary>
        public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _filterModel.OnFilterCallback.Invoke();
        }

        /// <summary>
        /// Nulls both models and resets the flag through its notifying setter. No list rebuild
        /// happens in this method.
        /// </summary>
        public override void ClearFilter(object param)
        {
            FilterModel = null;
            BaseFilterModel = null;
            IsFiltering = false;
        }
        public ProductTransactionModel Model
        {
            get => _model;
            set
            {
                _model = value;
                NotifyPropertyChanged(nameof(Model));
            }
        }

        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                // Loaded once and cached. If Model is null the field stays null, and the next read
                // queries again.
                if (_transactionTypeModel == null)
                {
                    // The context lives only for this using block, so the loaded transaction type
                    // is detached once it is disposed.
                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, navigation properties of the loaded entity never
                        // try to reach this context after disposal. First throws when no
                        // transaction type has Model.Entity.TransactionTypeId.
                        context.Configuration.LazyLoadingEnabled = false;
                        if (Model != null)
                            _transactionTypeModel = new TransactionTypeModel((context.TransactionTypes.Where(x => x.Id == Model.Entity.TransactionTypeId)).AsNoTracking().First());
                    }
                }

                return _transactionTypeModel;
            }

            // Setting a value replaces the cached one, so the database is not queried while the
            // field is non-null.
            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged(nameof(TransactionTypeModel));
            }
        }

        public bool IsFromPurchaseOrderRowModel { get; set; }

        public override bool IsExportEnabled => true;

        public ProductTransactionRowsAdvancedFilterViewModel ProductTransactionRowsAdvancedFilterViewModel { get; set; }

        public ProductTransactionRowsViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The default order is newest document date first, then highest Id among rows with the
            // same date. Both filter methods address these fields as SortableFields[0] and [1], so
            // this list must keep document date first and Id second.
            Paginator = new Paginator<ProductTransactionRow>(new QueryBuilder<ProductTransactionRow>(DbSet), 15, 7, new Sorter<ProductTransactionRow>(new List<SortableField<ProductTransactionRow>>
            {
                new SortableField<ProductTransactionRow>(entity => entity.ProductTransaction.DocumentDate, SortDirection.Descending, 0),
                new SortableField<ProductTransactionRow>(entity => entity.Id, SortDirection.Descending, 1), 
            }));
            // Created once per list view model and kept for the life of the instance.
            ProductTransactionRowsAdvancedFilterViewModel = new ProductTransactionRowsAdvancedFilterViewModel();
        }

        /// <summary>
        /// Wraps each loaded entity in its row model. ChangePage and the filter methods pass the
        /// same mapping inline instead of calling this.
        /// </summary>
        public override ProductTransactionRowModel ModelBuilder(ProductTransactionRow entity)
        {
            return new ProductTransactionRowModel(entity);
        }

        public override void View(ProductTransactionRowModel model)
        {
        }

        public override void ChangePage(Page page)
        {
            // Rebuilds the requested page with the same mapping, without building a filter list.
            BuildList(ProductTransactionRow => new ProductTransactionRowModel(ProductTransactionRow), page);
        }

        /// <summary>
        /// Runs the same criteria as Filter but ends with BuildListAsync. It returns void, so
        /// callers have no task to await.
        /// </summary>
        public  void FilterAsync()
        {
            // The reset runs before any criterion is collected, so each pass starts from the
            // builder's defaults.
            Paginator.QueryBuilder.ResetDefaults();

            List<System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>>> filters = new List<System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>>>();
            List<System.Linq.Expressions.Expression<Func<ProductTransactionRow, object>>> includes = new List<System.Linq.Expressions.Expression<Func<ProductTransactionRow, object>>>();
            // A null page is passed on when no criterion is set. Any active criterion replaces it
            // with the first page.
            Page page = null;
            _isFiltering = false;
            // This becomes true only when a start or end date is set. It switches both sort fields
            // to ascending, oldest first; otherwise both are descending.
            bool shouldShowDesc = false;

            // Zero and null both mean no deposit type was chosen. A row matches if either its
            // deposit or its holder deposit has the type.
            if (BaseFilterModel.DepositTypeId != 0 && BaseFilterModel.DepositTypeId != null)
            {
                // The lambda reads BaseFilterModel when the query is executed, not when the filter
                // is added. Values changed in between are the ones used.
                filters.Add(x => x.ProductTransaction.Deposit.DepositTypeId == BaseFilterModel.DepositTypeId || x.ProductTransaction.HolderDeposit.DepositTypeId == BaseFilterModel.DepositTypeId);
                _isFiltering = true;
            }

            if (BaseFilterModel.DepositId != 0 && BaseFilterModel.DepositId != null)
            {
                filters.Add(x => x.ProductTransaction.DepositId == BaseFilterModel.DepositId || x.ProductTransaction.HolderDepositId == BaseFilterModel.DepositId);
                _isFiltering = true;
            }

            if (BaseFilterModel.StartDate != null)
            {

                // The setting is read on every pass. Because && binds before ||, a row passes if
                // its truncated transport date is on or after the start day, or if its document
                // date is on or after StartDate. Example: with StartDate 10 March 14:00, a
                // transport date of 10 March 08:00 passes, since both sides truncate to 10 March.
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    filters.Add(x => x.ProductTransaction.TransportDateTime != null && DbFunctions.TruncateTime(x.ProductTransaction.TransportDateTime) >= DbFunctions.TruncateTime(BaseFilterModel.StartDate) || x.ProductTransaction.DocumentDate >= BaseFilterModel.StartDate);
                    _isFiltering = true;
                    shouldShowDesc = true;
                }
                else
                {
                    // Without the setting only the document date counts, compared against the full
                    // time of StartDate.
                    filters.Add(x => x.ProductTransaction.DocumentDate >= BaseFilterModel.StartDate);
                    _isFiltering = true;
                    shouldShowDesc = true;
                }


            }

            if (BaseFilterModel.EndDate != null)
            {
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    // The end bound works the same way. With EndDate 10 March 00:00 and no
                    // transport date, a document dated 10 March 09:00 fails, because the document
                    // date side keeps its time.
                    filters.Add(x => x.ProductTransaction.TransportDateTime != null && DbFunctions.TruncateTime(x.ProductTransaction.TransportDateTime) <= DbFunctions.TruncateTime(BaseFilterModel.EndDate) || x.ProductTransaction.DocumentDate <= BaseFilterModel.EndDate);
                    _isFiltering = true;
                    shouldShowDesc = true;
                }
                else
                {
                    filters.Add(x => x.ProductTransaction.DocumentDate <= BaseFilterModel.EndDate);
                    _isFiltering = true;
                    shouldShowDesc = true;
                }
            }

            if (BaseFilterModel.IssueStartDate != null)
            {
                // Issue dates are compared without truncation. A row passes by its issue date, or
                // by its document date whether or not an issue date exists.
                filters.Add(x => x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate >= BaseFilterModel.IssueStartDate || x.ProductTransaction.DocumentDate >= BaseFilterModel.IssueStartDate);
                _isFiltering = true;
                page = Page.FirstPage;
            }

            if (BaseFilterModel.IssueEndDate != null)
            {
                filters.Add(x => x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate <= BaseFilterModel.IssueEndDate || x.ProductTransaction.DocumentDate <= BaseFilterModel.IssueEndDate);
                _isFiltering = true;
                page = Page.FirstPage;
            }

            // Null and empty text both skip this criterion. Contains matches the entered text
            // anywhere in the document number.
            if (BaseFilterModel.DocumentNumber != null && BaseFilterModel.DocumentNumber != "")
            {
                filters.Add(x => x.ProductTransaction.DocumentNumber.Contains(BaseFilterModel.DocumentNumber));
                _isFiltering = true;
            }

            // This and the two checks below treat zero like null. They match rows through a
            // purchase order row, a production order row, or a delivery's sales order row.
            if (BaseFilterModel.PurchaseOrderId != null && BaseFilterModel.PurchaseOrderId != 0)
            {
                filters.Add(x => x.PurchaseOrderRow.PurchaseOrderId == BaseFilterModel.PurchaseOrderId);
                _isFiltering = true;
            }

            if (BaseFilterModel.ProductionOrderId != null && BaseFilterModel.ProductionOrderId != 0)
            {
                filters.Add(x => x.ProductionOrderRow.ProductionOrderId == BaseFilterModel.ProductionOrderId);
                _isFiltering = true;
            }

            if (BaseFilterModel.SalesOrderId != null && BaseFilterModel.SalesOrderId != 0)
            {
                filters.Add(x => x.Delivery.SalesOrderRow.SalesOrderId == BaseFilterModel.SalesOrderId);
                _isFiltering = true;
            }
            
            // Any active criterion sends the result to the first page instead of leaving the page
            // choice to BuildListAsync.
            if (_isFiltering)
            {
                page = Page.FirstPage;
            }

            // Index 0 is the document date and index 1 is the Id, as built in the constructor.
            // Both fields always get the same direction.
            if (shouldShowDesc)
            {
                Paginator.Sorter.SortableFields[0].Direction = SortDirection.Ascending;
                Paginator.Sorter.SortableFields[1].Direction = SortDirection.Ascending;
                IsDesc = false;
            }
            else
            {
                Paginator.Sorter.SortableFields[0].Direction = SortDirection.Descending;
                Paginator.Sorter.SortableFields[1].Direction = SortDirection.Descending;
                IsDesc = true;
            }


            // The collected filters and the chosen page go to the base builder together with the
            // row mapping.
            BuildListAsync(ProductTransactionRow => new ProductTransactionRowModel(ProductTransactionRow), page, filters);
        }

        /// <summary>
        /// Synchronous counterpart of FilterAsync with the same criteria, page and sort choice. A
        /// new criterion has to be added to both methods to behave the same in each.
        /// </summary>
        public override void Filter()
        {
            Paginator.QueryBuilder.ResetDefaults();

            List<System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>>> filters = new List<System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>>>();
            List<System.Linq.Expressions.Expression<Func<ProductTransactionRow, object>>> includes = new List<System.Linq.Expressions.Expression<Func<ProductTransactionRow, object>>>();
            Page page = null;
            // Cleared before the scan, so the flag ends true only if this pass finds at least one
            // filled criterion.
            _isFiltering = false;
            bool shouldShowDesc = false;

            if (BaseFilterModel.DepositTypeId != 0 && BaseFilterModel.DepositTypeId != null)
            {
                filters.Add(x => x.ProductTransaction.Deposit.DepositTypeId == BaseFilterModel.DepositTypeId || x.ProductTransaction.HolderDeposit.DepositTypeId == BaseFilterModel.DepositTypeId);
                _isFiltering = true;
            }

            if (BaseFilterModel.DepositId != 0 && BaseFilterModel.DepositId != null)
            {
                filters.Add(x => x.ProductTransaction.DepositId == BaseFilterModel.DepositId || x.ProductTransaction.HolderDepositId == BaseFilterModel.DepositId);
                _isFiltering = true;
            }

            if (BaseFilterModel.StartDate != null)
            {

                // The date branches mirror FilterAsync. For example, EndDate 10 March with
                // transport date 10 March 23:00 passes, since both sides truncate to the same day.
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    filters.Add(x => x.ProductTransaction.TransportDateTime != null && DbFunctions.TruncateTime(x.ProductTransaction.TransportDateTime) >= DbFunctions.TruncateTime(BaseFilterModel.StartDate) || x.ProductTransaction.DocumentDate >= BaseFilterModel.StartDate);
                    _isFiltering = true;
                    shouldShowDesc = true;
                }
                else
                {
                    filters.Add(x => x.ProductTransaction.DocumentDate >= BaseFilterModel.StartDate);
                    _isFiltering = true;
                    shouldShowDesc = true;
                }


            }

            if (BaseFilterModel.EndDate != null)
            {
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    filters.Add(x => x.ProductTransaction.TransportDateTime != null && DbFunctions.TruncateTime(x.ProductTransaction.TransportDateTime) <= DbFunctions.TruncateTime(BaseFilterModel.EndDate) || x.ProductTransaction.DocumentDate <= BaseFilterModel.EndDate);
                    _isFiltering = true;
                    shouldShowDesc = true;
                }
                else
                {
                    filters.Add(x => x.ProductTransaction.DocumentDate <= BaseFilterModel.EndDate);
                    _isFiltering = true;
                    shouldShowDesc = true;
                }
            }

            if (BaseFilterModel.IssueStartDate != null)
            {
                filters.Add(x => x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate >= BaseFilterModel.IssueStartDate || x.ProductTransaction.DocumentDate >= BaseFilterModel.IssueStartDate);
                _isFiltering = true;
                page = Page.FirstPage;
            }

            if (BaseFilterModel.IssueEndDate != null)
            {
                filters.Add(x => x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate <= BaseFilterModel.IssueEndDate || x.ProductTransaction.DocumentDate <= BaseFilterModel.IssueEndDate);
                _isFiltering = true;
                page = Page.FirstPage;
            }

            if (BaseFilterModel.DocumentNumber != null && BaseFilterModel.DocumentNumber != "")
            {
                filters.Add(x => x.ProductTransaction.DocumentNumber.Contains(BaseFilterModel.DocumentNumber));
                _isFiltering = true;
            }

            if (BaseFilterModel.PurchaseOrderId != null && BaseFilterModel.PurchaseOrderId != 0)
            {
                filters.Add(x => x.PurchaseOrderRow.PurchaseOrderId == BaseFilterModel.PurchaseOrderId);
                _isFiltering = true;
            }

            if (BaseFilterModel.ProductionOrderId != null && BaseFilterModel.ProductionOrderId != 0)
            {
                filters.Add(x => x.ProductionOrderRow.ProductionOrderId == BaseFilterModel.ProductionOrderId);
                _isFiltering = true;
            }

            if (BaseFilterModel.SalesOrderId != null && BaseFilterModel.SalesOrderId != 0)
            {
                filters.Add(x => x.Delivery.SalesOrderRow.SalesOrderId == BaseFilterModel.SalesOrderId);
                _isFiltering = true;
            }
            
            if (_isFiltering)
            {
                page = Page.FirstPage;
            }

            // IsDesc is set through its property, so the sort direction change is notified, unlike
            // the filtering flag.
            if (shouldShowDesc)
            {
                Paginator.Sorter.SortableFields[0].Direction = SortDirection.Ascending;
                Paginator.Sorter.SortableFields[1].Direction = SortDirection.Ascending;
                IsDesc = false;
            }
            else
            {
                Paginator.Sorter.SortableFields[0].Direction = SortDirection.Descending;
                Paginator.Sorter.SortableFields[1].Direction = SortDirection.Descending;
                IsDesc = true;
            }


            // BuildList receives the collected filters with the chosen page. Page is null only
            // when no criterion was set.
            BuildList(ProductTransactionRow => new ProductTransactionRowModel(ProductTransactionRow), page, filters);
        }

        public override void Sort(SortableField<ProductTransactionRow> sortableField)
        {
        }
    }
}
