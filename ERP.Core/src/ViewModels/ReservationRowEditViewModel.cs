/*
 * Drives editing of an existing reservation row. Product selection works through the ProductId
 * setter, whether it comes from the group/product picker or from a chosen production order row.
 * That setter copies the product's descriptions, dimensions, grammage and measure units onto the
 * entity and narrows the product search to its group. Edits are written onto Model.Entity
 * directly. SaveAsync persists nothing itself and only tells the parent list to refresh. Deleting
 * removes the row from the parent collection and, when the context tracks it, from the context's
 * ReservationRows set.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductStocks;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ReservationRowEditViewModel : BaseEditViewModel<ReservationRowModel, ReservationRow>
    {
        #region Commands

        private DelegateCommand _openProductStockViewCommand;

        public DelegateCommand OpenProductStockViewCommand
        {
            get
            {
                // Built on first access. CanOpenProductStockView returns true, so the command
                // stays enabled even with no product selected.
                if (_openProductStockViewCommand == null)
                    _openProductStockViewCommand = new DelegateCommand(myParam => OpenProductStockView(myParam), myParam => CanOpenProductStockView(myParam));
                return _openProductStockViewCommand;
            }
        }

        #endregion Commands

        #region Propriedades

        private Dictionary<int, string> _depositsComboItems;

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    // The current deposit id, or 0 when unset, goes to the helper once. The cached
                    // result is not rebuilt if the deposit changes later.
                    _depositsComboItems = ProductTransactionHelpers.GetUserAvailableDeposits(currentDepositId: Model.Entity.DepositId.GetValueOrDefault());
                }
                return _depositsComboItems;
            }
        }

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;

        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get {
                // Seeded with the row's linked production order row id. A null selection, or
                // selecting the row already linked, leaves product and main quantity as they are.
                // Any other row overwrites both, and ProductId is set through its property so the
                // product lookup runs too.
                _productionOrderRowsSearchListViewModel ??= new ProductionOrderRowsSearchListViewModel(Model.Entity.ProductionOrderRowId, Window)
                {
                    OnSelectedModelChanged = productionOrderRowModel =>
                    {
                        if (productionOrderRowModel != null && productionOrderRowModel.Entity.Id != Model.Entity.ProductionOrderRowId)
                        {
                            ProductId = productionOrderRowModel.Entity.ProductId;
                            Model.MainQuantity = productionOrderRowModel.Entity.Quantity;
                        }
                    }
                };
                return _productionOrderRowsSearchListViewModel;
            }
            set { _productionOrderRowsSearchListViewModel = value; }
        }

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                // Category is switched off and its accessors are null, so only group and product
                // are bound. The getters turn null ids into 0, and the setters go back through
                // this view model's properties.
                if (_productGroupsProductCategoriesViewModel == null)
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel
                    (
                        setProductGroupId: value => ProductGroupId = value,
                        getProductGroupId: () => ProductGroupId ?? 0,
                        setProductCategoryId: null,
                        getProductCategoryId: null,
                        setProductId: value => ProductId = value,
                        getProductId: () => ProductId ?? 0,
                        productGroupEnabled: true,
                        productCategoryEnabled: false,
                        productEnabled: true
                    );
                return _productGroupsProductCategoriesViewModel;
            }
        }

        private Dictionary<int, string> _measureUnitsComboItems;

        public Dictionary<int, string> MeasureUnitsComboItems
        {
            get
            {
                if (_measureUnitsComboItems == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The measure unit map holds the units not marked deleted, read once
                        // through a context that is disposed immediately, and then reused.
                        _measureUnitsComboItems = dbContext.MeasureUnits
                            .Where(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _measureUnitsComboItems;
            }
        }

        private int? _productGroupId;

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Clear();

                // The filter list was just cleared, so at most one group condition remains. For
                // example, 7 keeps only ProductGroupId == 7, and null or 0 leaves product search
                // unfiltered.
                if (_productGroupId != null && _productGroupId != 0)
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductGroupId == _productGroupId);

                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductId
        {
            get { return Model.Entity.ProductId; }
            set
            {
                // The entity id is not nullable here, so null is stored as 0. Null against a
                // stored 0 still counts as a change and re-raises the notifications.
                if (value != Model.Entity.ProductId)
                {
                    Model.Entity.ProductId = value.GetValueOrDefault();

                    if (!((int?)Model.Entity.ProductId).IsNullOrZero())
                    {
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // First throws if the id matches no product, so any non-zero id
                            // assigned here has to exist. The product is read untracked from a
                            // context that is disposed right after.
                            var product = dbContext.Products.Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().First();
                            Model.Entity.Description1 = product.Description1;
                            Model.Entity.Description2 = product.Description2;
                            Model.Entity.Description3 = product.Description3;
                            Model.Entity.Dimension1 = product.Dimension1.GetValueOrDefault();
                            Model.Entity.Dimension2 = product.Dimension2.GetValueOrDefault();
                            Model.Entity.Dimension3 = product.Dimension3.GetValueOrDefault();
                            Model.Entity.Grammage = product.Grammage.GetValueOrDefault();
                            Model.Entity.MainMeasureUnitId = product.MainMeasureUnitId;
                            Model.Entity.AlternativeMeasureUnitId = product.AlternativeMeasureUnitId;
                            // This re-filters the product search to the loaded product's group.
                            // SetSelectedModel is skipped when the search list already has this
                            // product selected.
                            ProductGroupId = product.ProductGroupId;
                            if (product.Id != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel?.Id)
                                ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SetSelectedModel(product.Id);
                        }

                        // Raised only for a loaded product. The measure unit notifications that
                        // follow also fire when the product was cleared.
                        Model.NotifyPropertyChanged(nameof(Model.ParsedDecimalsNumber));
                    }

                    Model.NotifyPropertyChanged(nameof(Model.MainMeasureUnitId));
                    Model.NotifyPropertyChanged(nameof(Model.AlternativeMeasureUnitId));
                    NotifyPropertyChanged(nameof(ProductId));
                }
            }
        }

        public Product Product
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Every read opens a new context and queries again. Find yields null when no
                    // product has the entity's id.
                    return dbContext.Products.Find(Model.Entity.ProductId);
                }
            }
        }

        #endregion Propriedades

        #region Construtores

        public ReservationRowEditViewModel(IEditableListViewModel<ReservationRowModel, ReservationRow> editableListViewModel, ReservationRowModel model)
            : base(editableListViewModel, model) { }

        /// <summary>
        /// Only this inner-list constructor calls InitializeViewModel. An instance built from a
        /// standalone list skips it.
        /// </summary>
        public ReservationRowEditViewModel(BaseInnerEditableListViewModel<ReservationRowModel, ReservationRow> innerEditableListViewModel, ReservationRowModel model)
           : base(innerEditableListViewModel, model) { InitializeViewModel(); }

        #endregion Construtores

        #region Métodos

        #region Overrides

        /// <summary>
        /// Nothing is written to the database here. The parent list is cast to
        /// ReservationRowsInnerEditableListViewModel only to raise ModelsList, so the cast expects
        /// that type.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            if (SourceInnerEditableListViewModel != null)
                (SourceInnerEditableListViewModel as ReservationRowsInnerEditableListViewModel).NotifyPropertyChanged("ModelsList");

            return true;
        }

        public async override Task CancelAsync()
        {
        }

        public override bool CanDelete()
        {
            // Closed rows cannot be deleted. Otherwise deletion needs a parent inner list, because
            // Delete works entirely through it.
            if (Model.Entity.IsClosed)
                return false;

            return SourceInnerEditableListViewModel != null;
        }

        public override void Delete()
        {
            // The row leaves the parent collection first. It is removed from the DbSet only when
            // the context tracks it, since EF6 DbSet.Remove throws for a detached entity. Nothing
            // is saved here; the removal is committed when that context is next saved.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
                SourceInnerEditableListViewModel.DbContext.ReservationRows.Remove(Model.Entity);

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        #endregion Overrides

        #region Commands

        private bool CanOpenProductStockView(object param)
        {
            return true;
        }

        private void OpenProductStockView(object param)
        {
            // Stock is shown for the product selected in the search list rather than the entity's
            // ProductId. Without a selection the command returns without opening anything.
            var product = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel;
            if (product == null)
                return;
            ProductStocksViewListViewModel.OpenViewWindow(product.Id);
        }

        #endregion Commands

        #endregion Métodos
    }
}
