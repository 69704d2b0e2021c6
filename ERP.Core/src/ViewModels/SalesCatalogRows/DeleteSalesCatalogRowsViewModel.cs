/*
 * Lets the user narrow sales catalog rows by customer, product, product category, product group
 * and a date window. The matching rows load into a selectable grid, and the selected rows can then
 * be deleted together with their lots. All queries and the final save go through the DbContext
 * handed in by the caller, so removals made here stay pending in that shared context until
 * SaveChanges succeeds. When the window loads, the user is asked whether to start from the source
 * list ids given to the constructor. DeleteCatalogRows acts only on loaded rows whose IsSelected
 * is set.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using Humanizer;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Properties;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Data.Entity;
using System.Windows;

namespace ERP.Core.ViewModels.SalesCatalogRows
{
    public class DeleteSalesCatalogRowsViewModel : BaseViewModel
    {
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;

        /// <summary>
        /// Category id to display text map, built once on first read and never refreshed, so
        /// categories added or deleted later do not appear in this instance.
        /// </summary>
        private Dictionary<int, string> _productCategoryComboItems;
        private DelegateCommand _getCatalogRowsCommand;
        private DelegateCommand _deleteCatalogRowsCommand;

        private int? _customerId;
        private int? _productId;
        private int? _productCategoryId;
        private int? _productGroupId;
        /// <summary>
        /// Starts at the moment of construction, so any query run before the user changes it
        /// already limits rows to those effective on or before that time.
        /// </summary>
        private DateTime? _effectiveDate = DateTime.Now;
        private DateTime? _expirationDate;
        private bool _selectAll;
        private ObservableCollection<SalesCatalogRowModel> _salesCatalogRows;
        /// <summary>
        /// Row ids supplied by the caller; they are used only when GetCatalogRows is called with
        /// loadSourceListIds set.
        /// </summary>
        private List<int> _sourceListIds;

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }

                return _productsSearchListViewModel;
            }
        }

        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if(_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Window);
                    // The lambda reads the current ProductCategoryId when the paginator queries,
                    // so the group list follows the chosen category; null or 0 means no category
                    // restriction.
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => ProductCategoryId == null || ProductCategoryId == 0 || ProductCategoryId == x.ProductCategoryId);
                }

                return _productGroupsSearchListViewModel;
            }
        }

        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    using (var productCategoryModel = new ProductCategoryModel())
                    {
                        // Key is the category Id and value is Code, a hyphen and Description,
                        // taken only from categories not flagged deleted; the short-lived
                        // ProductCategoryModel is disposed once the dictionary is built.
                        _productCategoryComboItems = productCategoryModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            Key = x.Id,
                            Value = x.Code+" - "+x.Description
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _productCategoryComboItems;
            }
        }

        public DelegateCommand GetCatalogRowsCommand
        {
            get
            {
                if(_getCatalogRowsCommand == null)
                {
                    // CanGetCatalogRows always returns true, so this command is always enabled.
                    _getCatalogRowsCommand = new DelegateCommand(param =>
                    {
                        GetCatalogRows();
                    }, param =>
                    {
                        return CanGetCatalogRows();
                    });
                }

                return _getCatalogRowsCommand;
            }
        }

        public DelegateCommand DeleteCatalogRowsCommand
        {
            get
            {
                if (_deleteCatalogRowsCommand == null)
                {
                    // Enabled only while at least one loaded row is selected; the enabled state is
                    // refreshed on each validation tick, not when a checkbox changes.
                    _deleteCatalogRowsCommand = new DelegateCommand(param =>
                    {
                        DeleteCatalogRows();
                    }, param =>
                    {
                        return CanDeleteCatalogRows();
                    });
                }

                return _deleteCatalogRowsCommand;
            }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;
                // Re-queries the product group search so the default where expression picks up the
                // new category; the current ProductGroupId is left as it is.
                ProductGroupsSearchListViewModel.Filter();
                NotifyPropertyChanged("ProductCategoryId");
            }
        }

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }

        public DateTime? EffectiveDate
        {
            get => _effectiveDate; set {
                // && binds tighter than ||, so a value is kept when there is no expiration date,
                // or when it lies between the current time and the expiration date inclusive.
                // Anything else, including null while an expiration date is set, becomes the
                // current time. Example: with expiration one week ahead, a value three days ahead
                // is kept, while a value one day in the past becomes now.
                if(ExpirationDate != null && value <= ExpirationDate && value >= DateTime.Now || ExpirationDate == null)
                {
                    _effectiveDate = value; 
                }
                else
                {
                    _effectiveDate = DateTime.Now;
                }
                NotifyPropertyChanged(nameof(EffectiveDate));
            } }

        public DateTime? ExpirationDate
        {
            get => _expirationDate; set {
                // Kept when there is no effective date or when it is on or after the effective
                // date; otherwise cleared to null. Example: with the effective date still at
                // construction time, a value one day earlier is rejected and the field becomes
                // null.
                if (EffectiveDate != null && value >= EffectiveDate || EffectiveDate == null)
                {
                    _expirationDate = value;
                } else
                {
                    _expirationDate = null;
                }
                NotifyPropertyChanged(nameof(ExpirationDate));
            } }

        public bool SelectAll
        {
            get { return _selectAll; }
            set
            {
                // Pushes the flag to the rows loaded right now; rows added later are not touched
                // by this setter.
                _selectAll = value;
                _setIsSelectedToAll();
                NotifyPropertyChanged("SelectAll");
            }
        }
        public ObservableCollection<SalesCatalogRowModel> SalesCatalogRows
        {
            get
            {
                if (_salesCatalogRows == null)
                {
                    _salesCatalogRows = new ObservableCollection<SalesCatalogRowModel>();
                }

                return _salesCatalogRows;
            }
            set { _salesCatalogRows = value; NotifyPropertyChanged("SalesCatalogRows"); }
        }

        public DeleteSalesCatalogRowsViewModel(ErpDatabaseContainer dbContext, ObservableCollection<SalesCatalogRowModel> salesCatalogRowModel = null, List<int> sourceListIds = null) : base(true)
        {
            // The caller's collection instance is used as is, so rows cleared or loaded here are
            // also seen by whoever else holds that collection.
            SalesCatalogRows = salesCatalogRowModel == null ? new ObservableCollection<SalesCatalogRowModel>() : salesCatalogRowModel;
            _sourceListIds = sourceListIds;
            // Every query and the delete's SaveChanges use this caller-owned context; it is
            // neither created nor disposed here.
            DbContext = dbContext;
        }

        public async override void OnAfterWindowLoaded()
        {
            base.OnAfterWindowLoaded();

            // Yes/no prompt; only Yes loads rows, restricted to _sourceListIds and also to the
            // current filters, including the default EffectiveDate.
            var result = await DialogManager.ShowMessageAsync((MetroWindow)Window, Resources.Default_Messages_Warning_Label, Resources.Entities_SalesCatalogRows_LoadSalesCatalogRowsFromUnderlyingList_Label, MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings()
            {
                AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                NegativeButtonText = Resources.Default_Actions_No_Button_Text
            });
            if (result == MessageDialogResult.Affirmative)
            {
                GetCatalogRows(true);
            }
        }

        public bool CanGetCatalogRows()
        {
            return true;
        }

        public async void GetCatalogRows(bool loadSourceListIds = false)
        {
            // Resetting SelectAll after the clear touches no rows; it only resets the header flag
            // for the new result.
            SalesCatalogRows.Clear();
            SelectAll = false;

            // With no source ids, a load restricted to source ids matches nothing and the grid
            // stays empty.
            var sourceListIds = _sourceListIds ?? new List<int>();
            // Each filter follows one pattern: a null value means no restriction, otherwise the
            // row must match. Dates keep rows effective on or before EffectiveDate and expiring on
            // or after ExpirationDate, so the chosen window must lie inside the row's validity.
            // Customer and Product are included for display in the grid.
            var query = DbContext.SalesCatalogRows.Include(nameof(SalesCatalogRow.Customer)).Include(nameof(SalesCatalogRow.Product)).Where(x => !x.IsDeleted
                                                                                                   &&
                                                                                                   (!loadSourceListIds ||
                                                                                                   (loadSourceListIds &&
                                                                                                   sourceListIds.Contains(x.Id)))
                                                                                                   &&
                                                                                                   ((x.CustomerId == CustomerId &&
                                                                                                   CustomerId != null) ||
                                                                                                   (CustomerId == null))
                                                                                                   &&
                                                                                                   ((x.ProductId == ProductId &&
                                                                                                   ProductId != null) || (ProductId == null))
                                                                                                   &&
                                                                                                  ((x.Product.ProductCategoryId == ProductCategoryId &&
                                                                                                   ProductCategoryId != null) || (ProductCategoryId == null))
                                                                                                   &&
                                                                                                  ((x.Product.ProductGroupId == ProductGroupId &&
                                                                                                   ProductGroupId != null) || (ProductGroupId == null))
                                                                                                   &&
                                                                                                   ((x.EffectiveDate <= EffectiveDate &&
                                                                                                   EffectiveDate != null) || EffectiveDate == null)
                                                                                                   &&
                                                                                                   ((x.ExpirationDate >= ExpirationDate &&
                                                                                                   ExpirationDate != null) || ExpirationDate == null)
                                                                                                   );

            // Because the method is async void, callers cannot await it and the grid fills after
            // the call has returned.
            var res = await query.ToListAsync();

            foreach(var r in res)
            {
                SalesCatalogRows.Add(new SalesCatalogRowModel(r));
            }
        }

        public bool CanDeleteCatalogRows()
        {
            return SalesCatalogRows.Where(x => x.IsSelected).Count() > 0;
        }

        public async void DeleteCatalogRows()
        {  
            // An indeterminate progress dialog with no cancel covers the lookup loop; it is closed
            // before SaveChanges runs.
            ProgressDialogController loader = await DialogManager.ShowProgressAsync((MetroWindow)Window,string.Empty,string.Empty,false,null);
            loader.SetIndeterminate();

            var removedEntities = new List<object>();
            await Task.Run((() =>
            {
                // ToList takes a snapshot of the selected rows before any entity is removed.
                foreach(var r in SalesCatalogRows.Where(x => x.IsSelected).ToList())
                {
                    // Lots are included so the context tracks and removes them with their row;
                    // a row that has already disappeared from the database is skipped.
                    var entity = (DbContext.SalesCatalogRows.Include(x => x.SalesCatalogRowLots).Where(x => x.Id == r.Entity.Id).FirstOrDefault());
                    if (entity == null)
                    {
                        continue;
                    }
                    // The lots and the row are both recorded so that, if the save fails, each of
                    // them can be set back below.
                    removedEntities.AddRange(entity.SalesCatalogRowLots);
                    removedEntities.Add(entity);
                    DbContext.SalesCatalogRows.Remove(entity);
                }
            }));

            await loader.CloseAsync();
            // Rows leave the grid only after the save succeeds; if SaveChanges fails, the removals
            // are undone in the shared context and the grid is kept.
            try
            {
                DbContext.SaveChanges();
            }
            catch (Exception ex)
            {
                foreach (var removed in removedEntities)
                {
                    // Setting Unchanged discards the pending delete while keeping the entity
                    // tracked, so the shared context does not retry the removal on its next save.
                    DbContext.Entry(removed).State = EntityState.Unchanged;
                }
                await DialogManager.ShowMessageAsync((MetroWindow)Window, Resources.Default_Messages_Warning_Label, ex.Message);
                return;
            }
            // After a successful save the grid is emptied rather than re-queried, which also drops
            // rows that were not selected.
            SalesCatalogRows.Clear();
            SelectAll = false;
        }

        /// <summary>
        /// Called from the SelectAll setter after the field is updated, so every loaded row gets
        /// the new value.
        /// </summary>
        private void _setIsSelectedToAll()
        {
            foreach (var salesCatalogRow in SalesCatalogRows)
            {
                salesCatalogRow.IsSelected = SelectAll;
            }
        }

        public override Task OnValidationTickElapsed()
        {
            // Only the delete command is re-evaluated here; this polling is what enables the
            // delete button once a row is ticked.
            DeleteCatalogRowsCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// The body is empty and does not call the base, so a culture change triggers nothing in
        /// this view model.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
    }
}
