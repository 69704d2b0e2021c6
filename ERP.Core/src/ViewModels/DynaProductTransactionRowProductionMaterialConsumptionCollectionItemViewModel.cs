/*
 * Represents one row of material consumed by a production transaction. It exposes the row's
 * quantities to bindings, looks up the related deposit, machine and product group, computes the
 * product's available stock once, and keeps a list of waste quantities. Each waste row added
 * through AddCommand gets callbacks that set AbsoluteMainQuantity to the scaled quantity plus all
 * waste, capped by MaxExpectedQuantity. Setting either absolute quantity or IsChecked runs
 * QuantityCallBack, a settable hook, before change notifications are raised. Deposit, Machine,
 * ProductGroup and the stock lookup each open their own short-lived database context instead of
 * using the one given to the constructor.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

namespace ERP.Core.ViewModels
{
    public class DynaProductTransactionRowProductionMaterialConsumptionCollectionItemViewModel : BaseCollectionItemViewModel<DynaTransformationProductTransactionRowModel, ProductTransactionRow>
    {
        #region Fields

        /// <summary>
        /// Cache for ProductCurrentStock. Null means the stock has not been computed yet, so a null
        /// result is computed again on each read.
        /// </summary>
        private decimal? _productCurrentStock;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        private DelegateCommand _addCommand;
        private bool _isFromProductionOrderRow;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ObservableCollection<WasteQuantityCollectionItemViewModel> _wasteQuantities;

        #endregion

        #region Properties

        /// <summary>
        /// Queried again on every read, with its own context and no change tracking. Returns null
        /// when the transaction's deposit is missing or flagged deleted. City and Province are
        /// loaded with it, so callers can read them after the context is disposed.
        /// </summary>
        public Deposit Deposit
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return dbContext.Deposits.Include(x => x.City.Province).Where(x => x.Id == Model.Entity.ProductTransaction.DepositId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Follows the same pattern as Deposit: one query per read, and null for a missing or
        /// deleted machine.
        /// </summary>
        public Machine Machine
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return dbContext.Machines.Where(x => x.Id == Model.Entity.ProductTransaction.MachineId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// First throws InvalidOperationException when no product has the row's ProductId, so read
        /// this only once a product is set.
        /// </summary>
        public ProductGroup ProductGroup
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return dbContext.Products.Include(x => x.ProductGroup).Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().First().ProductGroup;
            }
        }

        /// <summary>
        /// Backing field for ScaledQuantity. A direct write raises no change notification, unlike
        /// the property setter.
        /// </summary>
        public decimal? _scaledQuantity;
        /// <summary>
        /// Computed on first read, then returned from _productCurrentStock without another query. A
        /// product whose group has the stock treatment id from settings reads its deposit stock at
        /// the transaction's document date. Any other product reads the stock of the row's
        /// production order row, which needs ProductionOrderRowId set because .Value throws
        /// otherwise.
        /// </summary>
        public decimal? ProductCurrentStock
        {
            get
            {
                if (!_productCurrentStock.HasValue)
                {
                    // A null or zero product returns null and caches nothing, so the stock is
                    // computed once a product is chosen.
                    if (Model.Entity.ProductId.IsNullOrZero()) return null;
                    int stockTreatmentId = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");

                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        Product product = dbContext.Products.Include(x => x.ProductGroup).Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().First();
                        if (product.ProductGroup.TreatmentId == stockTreatmentId)
                            _productCurrentStock = Models.ProductModel.ProductStockInDeposit(Model.Entity.ProductId, Model.Entity.ProductTransaction.DepositId, false, true, Model.Entity.ProductTransaction.DocumentDate, true);
                        else
                            _productCurrentStock = Models.ProductionOrderRowModel.ProductionOrderRowStock(product.Id, Model.Entity.ProductionOrderRowId.Value);
                    }
                }

                return _productCurrentStock;
            }
        }

        /// <summary>
        /// This is a lifted comparison: when stock is null the result is false, so a row with
        /// unknown stock is never flagged. A quantity of 12 against a stock of 10 gives true.
        /// </summary>
        public bool IsQuantityBiggerThanStock => Model.AbsoluteMainQuantity > ProductCurrentStock;

        /// <summary>
        /// True when no waste row has reason id 0, which includes an empty list.
        /// </summary>
        public bool AreWasteResonsCompiled => !WasteQuantities.Any(x => x.Model.Entity.WasteReasonId == 0);

        /// <summary>
        /// The sum of an empty list is 0, so with no waste rows any non-negative main quantity
        /// passes. A main quantity of 5 with waste 2 and 4 gives 5 &gt;= 6, which is false.
        /// </summary>
        public bool AreWasteQuantitesValid => Model.AbsoluteMainQuantity >= WasteQuantities.Sum(x => x.Model.Entity.Quantity);

        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                // Created on first read with the row's production order row id, or 0 when it has
                // none, and reused after that.
                if (_productionOrderRowsSearchListViewModel is null)
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Model.Entity.ProductionOrderRowId.GetValueOrDefault(), Window);
                return _productionOrderRowsSearchListViewModel;
            }
        }

        #endregion

        #region Commands

        public DelegateCommand AddCommand
        {
            get
            {
                // The command parameter is ignored; each execution appends one waste row through
                // Add.
                if (_addCommand is null)
                    _addCommand = new DelegateCommand((param) => Add());
                return _addCommand;
            }
        }

        #endregion

        #region Fields

        public decimal? _reservationRowId;
        public decimal? ReservationRowId
        {
            get => _reservationRowId;
            set
            {
                _reservationRowId = value;
                NotifyPropertyChanged(nameof(ReservationRowId));
            }
        }

        /// <summary>
        /// Caps the main quantity that the waste callbacks in Add recompute; null sets no cap.
        /// </summary>
        public decimal? _maxExpectedQuantity;
        public decimal? MaxExpectedQuantity
        {
            get => _maxExpectedQuantity;
            set
            {
                _maxExpectedQuantity = value;
                NotifyPropertyChanged(nameof(MaxExpectedQuantity));
            }
        }

        public bool IsFromProductionOrderRow
        {
            get => _isFromProductionOrderRow;
            set
            {
                _isFromProductionOrderRow = value;
                NotifyPropertyChanged(nameof(IsFromProductionOrderRow));
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel is null)
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                return _productsSearchListViewModel;
            }
        }

        public decimal? _evaded;
        public decimal? Evaded
        {
            get => _evaded;
            set
            {
                _evaded = value;
                NotifyPropertyChanged(nameof(Evaded));
            }
        }

        public decimal? _reserved;
        public decimal? Reserved
        {
            get => _reserved;
            set
            {
                _reserved = value;
                NotifyPropertyChanged(nameof(Reserved));
            }
        }

        public ObservableCollection<WasteQuantityCollectionItemViewModel> WasteQuantities
        {
            get
            {
                if (_wasteQuantities is null)
                    _wasteQuantities = new ObservableCollection<WasteQuantityCollectionItemViewModel>();
                return _wasteQuantities;
            }
            set
            {
                _wasteQuantities = value;
                NotifyPropertyChanged(nameof(WasteQuantities));
            }
        }

        /// <summary>
        /// Used as the base of that recomputation, with null counting as 0.
        /// </summary>
        public decimal? ScaledQuantity
        {
            get => _scaledQuantity;
            set
            {
                _scaledQuantity = value;
                NotifyPropertyChanged(nameof(ScaledQuantity));
            }
        }

        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                // The callback runs before IsChecked's own change is raised.
                if (QuantityCallBack != null)
                    QuantityCallBack();
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        /// <summary>
        /// Optional hook with no default. The three setters that call it each check it for null
        /// first.
        /// </summary>
        public Action QuantityCallBack { get; set; }

        public decimal AbsoluteMainQuantity
        {
            get => Model.AbsoluteMainQuantity;
            set
            {
                // Writes through to the model, then raises both quantity properties so bindings on
                // either one read the model again.
                Model.AbsoluteMainQuantity = value;
                if (QuantityCallBack != null)
                    QuantityCallBack();
                NotifyPropertyChanged(nameof(AbsoluteMainQuantity));
                NotifyPropertyChanged(nameof(AbsoluteAlternativeQuantity));
            }
        }

        public decimal AbsoluteAlternativeQuantity
        {
            get => Model.AbsoluteAlternativeQuantity;
            set
            {
                // Mirrors the main quantity setter: it writes to the model, runs the hook and
                // raises both properties.
                Model.AbsoluteAlternativeQuantity = value;
                if (QuantityCallBack != null)
                    QuantityCallBack();
                NotifyPropertyChanged(nameof(AbsoluteMainQuantity));
                NotifyPropertyChanged(nameof(AbsoluteAlternativeQuantity));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Adds no state of its own; every argument goes to the base class.
        /// </summary>
        public DynaProductTransactionRowProductionMaterialConsumptionCollectionItemViewModel(DynaTransformationProductTransactionRowModel model, DynaWindow window, ErpDatabaseContainer dbContext) : base(model, window, dbContext)
        {

        }

        #endregion

        #region Methods

        public void Add()
        {
            // The new waste entity is linked to this row's entity. Its wrapper below receives the
            // shared WasteQuantities list and this item as its parent.
            Models.WasteQuantityModel wasteQuantityModel = new Models.WasteQuantityModel(new WasteQuantity() { ProductTransactionRow = Model.Entity })
            {
                // A missing scaled quantity counts as 0 and a missing maximum sets no cap: with
                // maximum 10, scaled 8 and waste 3, the result is min(10, 11) = 10.
                QuantityCallBack = () => AbsoluteMainQuantity = Math.Min(MaxExpectedQuantity ?? decimal.MaxValue, ScaledQuantity.GetValueOrDefault() + WasteQuantities.Sum(x => x.Quantity))
            };
            // The delete callback uses the same rule as the quantity callback, so a deletion
            // recomputes the main quantity too. Assigning AbsoluteMainQuantity also fires this
            // item's own QuantityCallBack.
            WasteQuantities.Add(new WasteQuantityCollectionItemViewModel(wasteQuantityModel, Window, DbContext, WasteQuantities, this)
            {
                DeleteCallBack = () => AbsoluteMainQuantity = Math.Min(MaxExpectedQuantity ?? decimal.MaxValue, ScaledQuantity.GetValueOrDefault() + WasteQuantities.Sum(x => x.Quantity))
            });
            // Raised by hand because the property is computed from WasteQuantities and has no
            // setter.
            NotifyPropertyChanged(nameof(AreWasteResonsCompiled));
        }

        #endregion
    }
}
