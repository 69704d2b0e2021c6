/*
 * Lists pallets in a paged, sortable grid and rebuilds the list whenever the filter changes. The
 * constructor sets up a query builder, a list of sortable columns, a sorter and a paginator. The
 * FilterModel getter creates the filter state on first read and subscribes to its change events,
 * so any edit to the filter runs Filter. Filter turns each active criterion into a where
 * expression and passes them to BuildListAsync. ClearFilter drops both filter objects so the
 * getters rebuild them, then runs the callback to reload.
 */
using ERP.Core.Helpers; 
using ERP.Core.Interfaces; 
using ERP.Core.Models; 
using ERP.Core.ViewModels;
using ERP.Database;  
using ERP.Domain.Components; 
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain;
using ERP.Domain.Interfaces;

namespace ERP.Core.ViewModels
{
    public class PalletsViewListViewModel : BaseViewListViewModel<PalletModel, Pallet>
    {
        /// <summary>
        /// Public backing field for IsFiltering; writing it directly raises no change notification.
        /// </summary>
        public bool _isFiltering;
        private PalletFilterModel _baseFilterModel;
        private IFilterModel<Pallet, IGenericTable<ITableField>> _filterModel;   
        private List<ProductionOrderRowModel> _productionOrderRowModels;
        private DelegateCommand _closeDialogCommand;   
        
        private ObservableCollection<ProductGroupModel> _productGroupsFilter;
      
        public bool IsFiltering
        {
            get { return _isFiltering; }
            set
            {
                _isFiltering = value;
                NotifyPropertyChanged();
            }
        }        
        
        /// <summary>
        /// Never returns null: after ClearFilter sets it to null, the next read creates a fresh
        /// PalletFilterModel.
        /// </summary>
        public PalletFilterModel BaseFilterModel
        {
            get 
            {
                if (_baseFilterModel == null)
                {
                    _baseFilterModel = new PalletFilterModel();
                }
                return _baseFilterModel;
            }

            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Defines a model for filtering, which will be utilized within the filter dialog
        /// </summary>
        public override IFilterModel<Pallet, IGenericTable<ITableField>> FilterModel
        {
            get
            { 
                // Handlers are wired only when the filter model is created, so each new
                // BaseFilterModel instance is subscribed exactly once here.
                if (_filterModel == null)
                {   
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;
                    
                    _filterModel = BaseFilterModel.FilterModel;
                    // Changes on the filter's entity also rerun Filter, besides changes on
                    // BaseFilterModel itself.
                    _filterModel.Entity.PropertyChanged += OnPropertyChanged;                
                    _filterModel.OnFilterCallback = () => Filter();
                }
                return _filterModel;
            }

            set
            {
                _filterModel = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Any property change on either subscribed object reruns the full Filter, whatever
        /// property changed.
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _filterModel.OnFilterCallback();
        }

        /// <summary>
        /// The setter notifies, but adding items to the returned list does not.
        /// </summary>
        public List<ProductionOrderRowModel> ProductionOrderRowModels
        {
            get
            {
                if (_productionOrderRowModels is null)
                {
                    _productionOrderRowModels = new List<ProductionOrderRowModel>();
                }
                return _productionOrderRowModels;
            }

            set
            {
                _productionOrderRowModels = value;
                NotifyPropertyChanged();
            }
        }

        public DelegateCommand CloseDialogCommand
        {
            get
            {
                if (_closeDialogCommand == null)
                {
                    // The command parameter is ignored.
                    _closeDialogCommand = new DelegateCommand(param => CloseDialog());
                }
                return _closeDialogCommand;
            }
        }


        /// <summary>
        /// No lazy creation here, so this stays null until something assigns it.
        /// </summary>
        public ObservableCollection<ProductGroupModel> ProductGroupsFilter
        {
            get
            {
                return _productGroupsFilter;
            }

            set
            {
                _productGroupsFilter = value;
                NotifyPropertyChanged();
            }
        }
        
        public override bool CanExport()
        {
            return true;
        }

        public PalletsViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            var queryBuilder = new QueryBuilder<Pallet>(DbSet);
            // A condition that matches every row, so the query has a default where clause before
            // any filter is added.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // The two flag columns sort on ToString text, so ascending order puts "False" before
            // "True". The entries returning null give no key to sort by. Sscc is the only entry
            // given an extra argument, 1.
            var sortableFields = new List<SortableField<Pallet>> {
    new SortableField<Pallet>(entity => entity.Sscc, 1),
    new SortableField<Pallet>(entity => entity.ExternalReference),
    new SortableField<Pallet>(entity => entity.Quantity),
    new SortableField<Pallet>(entity => null),
    new SortableField<Pallet>(entity => entity.Product.Description1),
    new SortableField<Pallet>(entity => entity.DepositLocation.Description),
    new SortableField<Pallet>(entity => null),
    new SortableField<Pallet>(entity => null),
    new SortableField<Pallet>(entity => null),
    new SortableField<Pallet>(entity => null),
    new SortableField<Pallet>(entity => null),
    new SortableField<Pallet>(entity => null),
    new SortableField<Pallet>(entity => null),
    new SortableField<Pallet>(entity => null),
    new SortableField<Pallet>(entity => entity.FatherPallet.Sscc),
    new SortableField<Pallet>(entity => entity.HasBeenDownloaded.ToString()),
    new SortableField<Pallet>(entity => entity.HasBeenPrinted.ToString())
};

var sorter = new Sorter<Pallet>(sortableFields);

            // Filter and Sort later reach the query builder and sorter through this Paginator.
            Paginator = new Paginator<Pallet>(queryBuilder, 15, 7, sorter);
        }

        /// <summary>
        /// Gets an instance of a certain visual class representing a given Model
        /// </summary>
        /// <returns>Visual class representing a Model</returns>
        public override PalletModel ModelBuilder(Pallet entity)
        {
            return new PalletModel(entity);
        }

        /// <summary>
        /// Opens a modal window responsible for displaying the Model
        /// </summary>
        /// <param name="model">Class representing the entity to be displayed</param>
        public override void View(PalletModel model) { }

        /// <summary> 
        /// Builds the paginator based on the current filtering parameters
        /// </summary> 
        public override void Filter()
        {
            // Clears expressions from the previous run before this one adds its own. IsFiltering
            // starts false, and each active criterion below sets it true.
            Paginator.QueryBuilder.ResetDefaults();
            IsFiltering = false;

            // The location column is visible only when no location filter is set (null or zero).
            // With the filter set, every row has the same location.
            SettingsHelper.TableColumnSettings.PalletTableColumns.SelectVisibility("DepositLocation", BaseFilterModel.DepositLocationId.IsNullOrZero());

            var expressions = new List<Expression<Func<Pallet, bool>>>();
            // Stays null when no criterion is active. Otherwise it becomes the first page, so a
            // narrowed result is not shown from a page that may no longer exist.
            Page jumpToPage = null;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Split the input string into individual words or phrases
                string[] mixedFilters = FilterModel.MixedFilterString.Split(' ');

                // Iterate over each string in the filter and apply the filter to each column
                foreach (var mixedFilter in mixedFilters)
                {
                    // Each word adds its own expression, matching a pallet whose SSCC, location
                    // description or external reference contains that word. Split(' ') keeps empty
                    // entries, so "A  B" yields "A", "", "B".
                    expressions.Add((entity) => entity.Sscc.Contains(mixedFilter) || entity.DepositLocation.Description.Contains(mixedFilter) || entity.ExternalReference.Contains(mixedFilter));
                }

                IsFiltering = true;
                jumpToPage = Page.FirstPage;
            }

            if (BaseFilterModel.CustomerId != null && BaseFilterModel.CustomerId != 0)
            {
                // A customer is matched through the inbound transaction, the outbound transaction
                // or the production order.
                expressions.Add(x =>
                x.InboundProductTransactionRow.ProductTransaction.CustomerId == BaseFilterModel.CustomerId ||
                x.OutboundProductTransactionRow.ProductTransaction.CustomerId == BaseFilterModel.CustomerId ||
                x.ProductionOrderRow.Order.CustomerId == BaseFilterModel.CustomerId);

                IsFiltering = true;
                jumpToPage = Page.FirstPage;
            }

            if (BaseFilterModel.SupplierId != null && BaseFilterModel.SupplierId != 0)
            {
                // A supplier is matched only through the inbound or outbound transaction, not the
                // production order.
                expressions.Add(x =>
                x.InboundProductTransactionRow.ProductTransaction.SupplierId == BaseFilterModel.SupplierId ||
                x.OutboundProductTransactionRow.ProductTransaction.SupplierId == BaseFilterModel.SupplierId);

                IsFiltering = true;
                jumpToPage = Page.FirstPage;
            }

            if (BaseFilterModel.MachineId != null && BaseFilterModel.MachineId != 0)
            {
                expressions.Add(x =>
                x.InboundProductTransactionRow.ProductTransaction.MachineId == BaseFilterModel.MachineId ||
                x.OutboundProductTransactionRow.ProductTransaction.MachineId == BaseFilterModel.MachineId);

                IsFiltering = true;
                jumpToPage = Page.FirstPage;
            }

            if (!BaseFilterModel.ProductGroupId.IsNullOrZero())
            {
                expressions.Add(x => x.Product.ProductGroupId == BaseFilterModel.ProductGroupId);
                IsFiltering = true;
                jumpToPage = Page.FirstPage;
            }

            if (!BaseFilterModel.ProductId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductId == BaseFilterModel.ProductId);
                IsFiltering = true;
                jumpToPage = Page.FirstPage;
            }

            if (!BaseFilterModel.DepositLocationId.IsNullOrZero())
            {
                expressions.Add(x => x.DepositLocationId == BaseFilterModel.DepositLocationId);
                IsFiltering = true;
                jumpToPage = Page.FirstPage;
            }

            if (BaseFilterModel.Date != null)
            {
                // Keeps pallets in stock on the chosen date. The inbound document date must be on
                // or before it, and the pallet either has no outbound row or its outbound date is
                // on or after it. Example: inbound day 1, outbound day 10. A filter on day 5
                // includes the pallet; a filter on day 12 excludes it.
                expressions.Add(x =>
                        ((x.OutboundProductTransactionRowId == null) || (x.OutboundProductTransactionRowId != null && x.OutboundProductTransactionRow.ProductTransaction.DocumentDate >= BaseFilterModel.Date)) &&
                        (x.InboundProductTransactionRow.ProductTransaction.DocumentDate <= BaseFilterModel.Date));
                IsFiltering = true;
                jumpToPage = Page.FirstPage;
            }

            if (!BaseFilterModel.ProductionOrderRowId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductionOrderRowId == BaseFilterModel.ProductionOrderRowId);
                IsFiltering = true;
                jumpToPage = Page.FirstPage;
            }

            if (BaseFilterModel.InStockId != null && BaseFilterModel.InStockId != 0)
            {
                
                // InStockId is compared with two ids read from app settings. "No" keeps downloaded
                // pallets and "Yes" keeps pallets not yet downloaded. An id matching neither adds
                // no expression but still sets IsFiltering and jumps to the first page.
                if(BaseFilterModel.InStockId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:No"))
                {
                    expressions.Add(x => x.HasBeenDownloaded == true);
                }
                else if(BaseFilterModel.InStockId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:Yes"))
                {
                    expressions.Add(x=>x.HasBeenDownloaded == false);
                }
                IsFiltering = true;
                jumpToPage = Page.FirstPage;
            }

            // Runs for every call, even with no criteria. Then the empty expression list and a
            // null page are passed on.
            BuildListAsync((Pallet) => new PalletModel(Pallet), jumpToPage, whereExpressions: expressions);
        }

        /// <summary>
        /// Changes to the given page
        /// </summary>
        /// <param name="page">Page to change to</param>
        public override void ChangePage(Page page)
        {
            // Passes only the page; no where expressions are built here.
            BuildListAsync((Pallet) => new PalletModel(Pallet), page);
        }

        /// <summary>
        /// Sort the Models list given a column header
        /// </summary>
        /// <param name="sortableField">Current header clicked by the user</param>
        public override void Sort(SortableField<Pallet> sortableField)
        {
            // Sets the direction on the clicked field through the paginator's sorter, then
            // rebuilds the list with no page argument.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync((Pallet) => new PalletModel(Pallet));
        }
         
        /// <summary>
        /// Clears the current filter
        /// </summary> 
        /// <param name="param">Custom command parameter</param>
        public override void ClearFilter(object param)
        {
            // Nulling both backing fields makes the lazy getters build new objects on the next
            // read. The explicit notifications make bindings reread both properties.
            BaseFilterModel = null;
            FilterModel = null;
            IsFiltering = false;
            NotifyPropertyChanged("FilterModel");
            NotifyPropertyChanged("BaseFilterModel");
            // Reading FilterModel here runs the getter again if no binding did so during the
            // property change notifications above.
            FilterModel.OnFilterCallback();
            // The FilterModel getter has already subscribed the new BaseFilterModel. Removing
            // before adding keeps one subscription, where adding alone would run Filter twice per
            // change.
            BaseFilterModel.PropertyChanged -= OnPropertyChanged;
            BaseFilterModel.PropertyChanged += OnPropertyChanged; 
        }
    }
}
