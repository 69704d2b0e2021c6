/*
 * Drives the dialog that creates one reservation row inside a parent reservation's row list. A
 * product can be picked through the group/product picker or through a production order row. Either
 * way it reaches the ProductId setter, which copies descriptions, dimensions, grammage and measure
 * units from the database onto the entity and narrows the product search to that product's group.
 * Lookup lists and child view models are built on first access and cached. Saving attaches the
 * entity to the parent collection and commits the parent list's DbContext.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductStocks;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ReservationRowAddViewModel : BaseAddViewModel<ReservationRowModel, ReservationRow>
    {
        #region Commands

        private DelegateCommand _openProductStockViewCommand;

        public DelegateCommand OpenProductStockViewCommand
        {
            get
            {
                if (_openProductStockViewCommand == null)
                    _openProductStockViewCommand = new DelegateCommand(myParam => OpenProductStockView(myParam), myParam => CanOpenProductStockView(myParam));
                return _openProductStockViewCommand;
            }
        }

        #endregion Commands

        #region Properties

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;

        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                // The search list starts from the row's current production order row id. The
                // callback copies product and main quantity only when a different row is chosen.
                // Picking the row the entity already references, or a null selection, changes
                // nothing. It assigns ProductId rather than the entity field, so that setter's
                // product lookup runs as well.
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

        private Dictionary<int, string> _depositsComboItems;

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    // The row's deposit id, or 0 when it has none, is passed to the helper once.
                    // The result is cached, so later deposit changes do not rebuild the list.
                    _depositsComboItems = ProductTransactionHelpers.GetUserAvailableDeposits(currentDepositId: Model.Entity.DepositId.GetValueOrDefault());
                }
                return _depositsComboItems;
            }
        }

        private Dictionary<int, string> _measureUnitsComboItems;

        public Dictionary<int, string> MeasureUnitsComboItems
        {
            get
            {
                if (_measureUnitsComboItems == null)
                {
                    // A short-lived context loads the measure units not flagged deleted into an
                    // id-to-description map, kept for the life of this view model.
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        _measureUnitsComboItems = dbContext.MeasureUnits
                            .Where(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _measureUnitsComboItems;
            }
        }

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                // The category accessors are null and the category control is disabled, so only
                // group and product take part, and null ids reach the picker as 0. The setters
                // route back through ProductGroupId and ProductId, so picker changes get the same
                // side effects as direct assignment.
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

        private int? _productGroupId;

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                // Clearing first leaves at most one condition after each set. Setting 5 leaves the
                // single filter ProductGroupId == 5, while null or 0 leaves the product search
                // unfiltered. The lambda reads the _productGroupId field when the query is
                // evaluated.
                ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Clear();

                if (!_productGroupId.IsNullOrZero())
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductGroupId == _productGroupId);

                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductId
        {
            get { return Model.Entity.ProductId; }
            set
            {
                // A null value is stored as 0. Assigning null while the id is 0 still passes this
                // check, because null != 0, and re-raises the notifications below.
                if (value != Model.Entity.ProductId)
                {
                    Model.Entity.ProductId = value.GetValueOrDefault();

                    if (!((int?)Model.Entity.ProductId).IsNullOrZero())
                    {
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // First throws when no product has this id, so any non-zero id must
                            // exist. AsNoTracking reads the product without tracking it in the
                            // context, which is disposed right after.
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
                            // This resets the search filter to the product's group. The selection
                            // is pushed to the search list only when it differs, so a product the
                            // list already shows is not selected again.
                            ProductGroupId = product.ProductGroupId;
                            if (product.Id != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel?.Id)
                                ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SetSelectedModel(product.Id);
                        }

                        // ParsedDecimalsNumber is re-announced only after a product was loaded.
                        // The measure unit ids below are announced in both cases, including when
                        // the product was cleared to 0.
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
                    // Not cached: each read opens a new context and runs Find, which returns null
                    // when no product has the entity's id.
                    return dbContext.Products.Find(Model.Entity.ProductId);
                }
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// SaveAsync dereferences SourceInnerEditableListViewModel without a null check, so saving
        /// needs that inner list to be set, as with the second constructor.
        /// </summary>
        public ReservationRowAddViewModel(IEditableListViewModel<ReservationRowModel, ReservationRow> editableListViewModel, ReservationRowModel entityModel)
            : base(editableListViewModel, entityModel) { }

        public ReservationRowAddViewModel(BaseInnerEditableListViewModel<ReservationRowModel, ReservationRow> innerEditableListViewModel, ReservationRowModel entityModel)
           : base(innerEditableListViewModel, entityModel) { }

        #endregion Constructors

        #region Methods

        #region Overrides

        public async override Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CloseDialog();
            }));
        }

        public async override Task<bool> SaveAsync()
        {
            // The Contains check keeps a repeated save from adding the same entity to the parent
            // collection twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            // SaveChanges commits everything pending in the parent list's context, not only this
            // row, and any exception from it propagates. The ModelsList notification then
            // refreshes the bound list.
            SourceInnerEditableListViewModel.DbContext.SaveChanges();
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        #endregion Overrides

        #region Commands

        private bool CanOpenProductStockView(object param)
        {
            return true;
        }

        private void OpenProductStockView(object param)
        {
            // The command is always enabled. It opens stock for the product selected in the search
            // list, not for Model.Entity.ProductId, and does nothing when no product is selected.
            var product = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel;
            if (product == null)
                return;
            ProductStocksViewListViewModel.OpenViewWindow(product.Id);
        }

        #endregion Commands

        #endregion Methods
    }
}
