/*
 * Lists purchase order rows read-only through a paginator built in the constructor over every
 * PurchaseOrderRow, sorted by DeliveryDate. Filter turns BaseFilterModel's closed flag and
 * document date range into query filters and rebuilds the list through BuildList. ChangePage
 * rebuilds the list for another page, and View opens one row in a dialog. ClearFilter drops both
 * filter models.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.PurchaseOrderRows;
using ERP.Core.ViewModels.PurchaseOrderRows;
using ERP.Database;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Models;
using System.Data.Entity.Core.Objects;
using ERP.Core.Interfaces;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using System.ComponentModel;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrderRowsViewListViewModel : BaseViewListViewModel<PurchaseOrderRowModel, PurchaseOrderRow>
    {
        #region Fields

        /// <summary>
        /// Filter first resets IsFiltering through the property and then assigns this field
        /// directly, so only the reset raises a notification.
        /// </summary>
        public bool _isFiltering = false;

        #endregion

        #region Properties

        // Is Filtering?
        public bool IsFiltering
        { get { return _isFiltering; } set { _isFiltering = value; NotifyPropertyChanged("IsFiltering"); } }

        // Purchase Order Rows Base Filter Model
        private PurchaseOrderRowFilterModel _baseFilterModel;
        public PurchaseOrderRowFilterModel BaseFilterModel
        {
            // Created on first read when null, so readers never get null, even right after
            // ClearFilter.
            get
            {
                if (_baseFilterModel == null)
                {
                    _baseFilterModel = new PurchaseOrderRowFilterModel();
                }
                return _baseFilterModel;
            }
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged("BaseFilterModel");
            }
        }

        // Purchase Order Rows Filter Model
        private IFilterModel<PurchaseOrderRow, IGenericTable<ITableField>> _filterModel;
        public override IFilterModel<PurchaseOrderRow, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                return _filterModel;
            }
            set
            {
                _filterModel = value;
                NotifyPropertyChanged("FilterModel");
            }
        }

        // OnPropertyChange
        public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards any property change to the callback of the current FilterModel, which must
            // be set when this runs.
            _filterModel.OnFilterCallback();
        }

        // Clear Filter
        public override void ClearFilter(object param)
        {
            FilterModel = null;
            BaseFilterModel = null;

            //Filter
            IsFiltering = false;
        }

        // Details
        public string BuilderFieldValueDetail { get; set; }

        // PurchaseOrder Model
        private PurchaseOrderModel _purchaseOrderModel;
        public PurchaseOrderModel PurchaseOrderModel
        {
            get { return _purchaseOrderModel; }
            set { _purchaseOrderModel = value; NotifyPropertyChanged("PurchaseOrderModel"); }
        }

        // Advanced Filter View Models
        public PurchaseOrderRowsAdvancedFilterViewModel PurchaseOrderRowsAdvancedFilterViewModel { get; set; }

        #endregion

        #region Constructors

        // Main Constructor
        public PurchaseOrderRowsViewListViewModel(PurchaseOrderModel purchaseOrderModel, bool shouldPaginate = true) : base(shouldPaginate)
        {
            PurchaseOrderModel = purchaseOrderModel;

            // Query Builder
            var stockPointRowsQueryBuilder = new QueryBuilder<PurchaseOrderRow>
                (
                    DbSet // All entities of PurchaseOrderRow
                );

            // Sorter Setup
            var sortableFields = new List<SortableField<PurchaseOrderRow>>
            {
                new SortableField<PurchaseOrderRow>(entity => entity.DeliveryDate, 1)
            };

            // The paginator pairs the query builder over DbSet with this DeliveryDate sorter.
            // Filter later resets and reuses the same builder through Paginator.QueryBuilder.
            var rowsSorter = new Sorter<PurchaseOrderRow>(sortableFields);

            // Paginator Setup
            Paginator = new Paginator<PurchaseOrderRow>(stockPointRowsQueryBuilder, 15, 7, rowsSorter);
        }

        #endregion

        #region Methods

        // Model Builder
        public override PurchaseOrderRowModel ModelBuilder(PurchaseOrderRow entity)
        {
            return new PurchaseOrderRowModel(entity);
        }

        // View
        public override void View(PurchaseOrderRowModel model)
        {
            // Marks the model as view-only, then shows a PurchaseOrderRowView over this list and
            // that model in a dialog with an empty title.
            model.IsView = true;
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new PurchaseOrderRowView(this, model)), String.Empty);
        }

        // Filter
        public override void Filter()
        {
            //reset the advanced filter to the defaults
            Paginator.QueryBuilder.ResetDefaults();

            var queryFilters = new List<Expression<Func<PurchaseOrderRow, bool>>>();
            var queryIncludes = new List<Expression<Func<PurchaseOrderRow, object>>>();

            // page stays null unless some condition is added, in which case the list is rebuilt
            // from the first page.
            Page page = null;

            /////////////////////////////////////
            //////////Control Filters////////////
            /////////////////////////////////////

            IsFiltering = false;


            
            // Each non-null value in BaseFilterModel adds one condition and marks the list as
            // filtering. Example: with only StartDate set, one condition keeps rows whose order
            // DocumentDate is on or after it, shown from the first page. Setting both dates gives
            // an inclusive range.
            if (BaseFilterModel.ClosedOnly != null)
            {
                queryFilters.Add(x => x.IsClosed == BaseFilterModel.ClosedOnly);
                _isFiltering = true;
                page = Page.FirstPage;
            }
            if (BaseFilterModel.StartDate != null)
            {
                queryFilters.Add(x => x.PurchaseOrder.DocumentDate >= BaseFilterModel.StartDate);
                _isFiltering = true;
                page = Page.FirstPage;
            }
            if (BaseFilterModel.EndDate != null)
            {
                queryFilters.Add(x => x.PurchaseOrder.DocumentDate <= BaseFilterModel.EndDate);
                _isFiltering = true;
                page = Page.FirstPage;
            }

            BuildList(PurchaseOrderRow => new PurchaseOrderRowModel(PurchaseOrderRow), page, queryFilters, null, null);
        }

        // ChangePage
        public override void ChangePage(Page page)
        {
            // Rebuilds the requested page through ModelBuilder and passes no new filters.
            BuildList(ModelBuilder, page, null, null, null);
        }

        // Sort
        public override void Sort(SortableField<PurchaseOrderRow> sortableField)
        {
        }
        #endregion
    }
}
