/*
 * Lets the user load purchase catalogs that match optional supplier, product, category, group and
 * date filters, mark some of them, and replace each marked catalog with a copy whose row prices
 * are raised by a percentage and rounded. Choosing a category narrows the product group search
 * list through a default where expression that reads ProductCategoryId on each query. GetCatalogs
 * fills PurchaseCatalogs from DbContext, and SelectAll or per-item IsSelected marks entries.
 * CreateCatalogs then duplicates, reprices and saves each marked catalog, closes and saves the
 * original, and removes the original from the list. A periodic validation tick refreshes whether
 * the create command may run.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Products;
using ERP.Core.ViewModels.Suppliers;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.PurchaseCatalogs
{
    public class PurchaseCatalogsRecalculatorViewModel : BaseViewModel
    {
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if(_productGroupsSearchListViewModel == null)
                {
                    this._productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Window);

                    // The predicate reads ProductCategoryId when the query runs, not when it is
                    // added. A null or 0 category lists every group, and any other value keeps
                    // only the groups of that category. The ProductCategoryId setter calls Filter
                    // to rerun the query.
                    this._productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                        x => this.ProductCategoryId == null || this.ProductCategoryId == 0 || this.ProductCategoryId == x.ProductCategoryId);
                }

                return _productGroupsSearchListViewModel;
            }
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    this._suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        private Dictionary<int, string> _productCategoryComboItems;
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                // The dictionary is built once from non-deleted categories and cached for the life
                // of this instance, so categories added later appear only in a new view model.
                // Each entry maps Id to "Code - Description", e.g. code A1 and description Steel
                // give "A1 - Steel".
                if(_productCategoryComboItems == null)
                {
                    // ToDictionary materializes the query inside the using block, so nothing
                    // deferred still needs the model after it is disposed.
                    using(var productCategoryModel = new ProductCategoryModel())
                    {
                        this._productCategoryComboItems = productCategoryModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _productCategoryComboItems;
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if(_productsSearchListViewModel == null)
                {
                    this._productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }

                return _productsSearchListViewModel;
            }
        }

        #region COMMANDS

        private DelegateCommand _getCatalogsCommand;
        public DelegateCommand GetCatalogsCommand
        {
            get {
                if (_getCatalogsCommand == null)
                {
                    _getCatalogsCommand = new DelegateCommand((param) => GetCatalogs(), (param) => CanGetCatalogs());
                }
                return _getCatalogsCommand;
            }
            set
            {
                _getCatalogsCommand = value;
                NotifyPropertyChanged("GetCatalogsCommand");
            }
        }

        private DelegateCommand _createCatalogsCommand;
        public DelegateCommand CreateCatalogsCommand
        {
            get
            {
                if(_createCatalogsCommand == null)
                {
                    // CanCreateCatalogs is asked again on each validation tick, because
                    // OnValidationTickElapsed calls RaiseCanExecuteChanged on this command.
                    _createCatalogsCommand = new DelegateCommand((param) => CreateCatalogs(), (param) => CanCreateCatalogs());
                }
                return _createCatalogsCommand;
            }
            set
            {
                _createCatalogsCommand = value;
                NotifyPropertyChanged("CreateCatalogsCommand");
            }
        }


        #endregion

        #region PROPERTIES

        private int? _productCategoryId;
        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;
                // Reading ProductGroupsSearchListViewModel here creates the search list on first
                // use. Filter then reruns its query so that the category predicate picks up the
                // new id.
                ProductGroupsSearchListViewModel.Filter();
                NotifyPropertyChanged("ProductCategoryId");
            }
        }

        private int? _productGroupId;
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }

        private int? _supplierId;
        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
            }
        }

        /// <summary>
        /// Starts at the moment the view model is built. GetCatalogs uses it as an upper bound on
        /// each catalog's EffectiveDate.
        /// </summary>
        private DateTime? _effectiveDate = DateTime.Now;
        public DateTime? EffectiveDate
        {
            get { return _effectiveDate; }
            set
            {
                // A value is kept only if it lies between now and ExpirationDate; while
                // ExpirationDate is unset, any value, null included, is kept. Otherwise the field
                // resets to now, e.g. ExpirationDate Jan 31 and value Feb 1 give now. The
                // comparison includes the time of day, so midnight of today also resets to now.
                if (ExpirationDate != null && value != null && value <= ExpirationDate && value >= DateTime.Now)
                {
                    _effectiveDate = value;
                }
                else if (ExpirationDate == null)
                {
                    _effectiveDate = value;
                }
                else
                {
                    _effectiveDate = DateTime.Now;
                }

                NotifyPropertyChanged("EffectiveDate");
            }
        }

        private DateTime? _expirationDate;
        public DateTime? ExpirationDate
        {
            get { return _expirationDate; }
            set
            {
                // A value is kept when it is on or after EffectiveDate, or when EffectiveDate is
                // null. Any other value, null included, clears the field. Because EffectiveDate
                // starts at now, an expiration earlier than now is cleared while EffectiveDate
                // keeps its start value.
                if (EffectiveDate != null && value != null && value >= EffectiveDate)
                {
                    _expirationDate = value;
                }
                else if (EffectiveDate == null)
                {
                    _expirationDate = value;
                }
                else
                {
                    _expirationDate = null;
                }

                NotifyPropertyChanged("ExpirationDate");
            }
        }

        private int? _productId;
        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        /// <summary>
        /// A percent, not a fraction: 5 raises prices by 5%. The property has no change
        /// notification, so the create command's enabled state follows it only through
        /// OnValidationTickElapsed.
        /// </summary>
        public decimal IncrementPercentage { get; set; }

        /// <summary>
        /// A new dictionary is built on each read. Keys 0, 1 and 2 select the branches in
        /// _createNewPurchaseCatalogAndCloseOriginal: 0 rounds midpoints away from zero, 1 rounds
        /// midpoints to even, and 2 uses Math.Round's default midpoint mode.
        /// </summary>
        public Dictionary<int, string> RoundTypes
        {
            get
            {
                return new Dictionary<int, string>()
                {
                    { 0, "Arrotondamento Superiore" },
                    { 1, "Arrotondamento Inferiore" },
                    { 2, "Arrotondamento Matematico" }
                };
            }
        }

        /// <summary>
        /// Defaults to key 2. Null, or any key other than 0, 1 or 2, matches no branch, which
        /// leaves the duplicated rows' prices unchanged.
        /// </summary>
        private int? _selectedRoundType = 2;
        public int? SelectedRoundType
        {
            get { return _selectedRoundType; }
            set
            {
                _selectedRoundType = value;
                NotifyPropertyChanged("SelectedRoundType");
            }
        }

        /// <summary>
        /// The number of decimal places passed to Math.Round. CanCreateCatalogs refuses 0, and
        /// Math.Round throws for values below 0 or above 28.
        /// </summary>
        public int DecimalRound { get; set; } = 4;

        /// <summary>
        /// These become the copy's validity dates, and the original catalog's ExpirationDate is set
        /// to the day before NewEffectiveDate.
        /// </summary>
        public DateTime NewEffectiveDate { get; set; } = DateTime.Now;
        public DateTime NewExpirationDate { get; set; } = DateTime.Now.AddYears(1);

        private bool _selectAll;
        public bool SelectAll
        {
            get { return _selectAll; }
            set
            {
                // Pushes the flag to every catalog currently in PurchaseCatalogs; catalogs loaded
                // later by GetCatalogs are not touched.
                _selectAll = value;
                _setIsSelectedToAll();
                NotifyPropertyChanged("SelectAll");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<PurchaseCatalogModel> _purchaseCatalogs;
        public System.Collections.ObjectModel.ObservableCollection<PurchaseCatalogModel> PurchaseCatalogs
        {
            get
            {
                if(_purchaseCatalogs == null)
                {
                    _purchaseCatalogs = new System.Collections.ObjectModel.ObservableCollection<PurchaseCatalogModel>();
                }
                return _purchaseCatalogs;
            }
            set
            {
                _purchaseCatalogs = value;
                NotifyPropertyChanged("PurchaseCatalogs");
            }
        }

        #endregion

        #region CTOR

        public PurchaseCatalogsRecalculatorViewModel() : base(true)
        {  
        }

        #endregion

        #region FUNCTIONS

        public bool CanGetCatalogs()
        {
            return true;
        }

        /// <summary>
        /// Each filter is skipped when its property is null. The date filters keep catalogs that
        /// are valid across the whole chosen span: with EffectiveDate Mar 1 and ExpirationDate Mar
        /// 31, a catalog running Feb 1 to Apr 30 is kept, but one running Mar 5 to Apr 30 is not.
        /// </summary>
        public async void GetCatalogs()
        {
            // Clearing first makes a reload replace the list rather than extend it. New entries
            // appear only after the awaited query finishes.
            this.PurchaseCatalogs.Clear();

            // Supplier and Product are loaded eagerly with each catalog.
            var purchaseCatalogsQuery = DbContext.PurchaseCatalogs
                .Include("Supplier")
                .Include("Product")
                .Where(x => !x.IsDeleted 
                && (x.SupplierId == SupplierId && SupplierId != null || SupplierId == null) 
                && (x.ProductId == ProductId && ProductId != null || ProductId == null)
                && (x.Product.ProductCategoryId == ProductCategoryId && ProductCategoryId != null || ProductCategoryId == null)
                && (x.Product.ProductGroupId == ProductGroupId && ProductGroupId != null || ProductGroupId == null)
                && (x.EffectiveDate <= EffectiveDate && EffectiveDate != null || EffectiveDate == null)
                && (x.ExpirationDate >= ExpirationDate && ExpirationDate != null || ExpirationDate == null)
                );
            var purchaseCatalogs = await purchaseCatalogsQuery.ToListAsync();
            foreach(var purchaseCatalog in purchaseCatalogs)
            {
                this.PurchaseCatalogs.Add(new PurchaseCatalogModel(purchaseCatalog));
            }
        }

        /// <summary>
        /// Refuses creation when IsNullOrZero holds for DecimalRound or IncrementPercentage. The
        /// casts to nullable types let that extension apply to these non-nullable properties.
        /// </summary>
        public bool CanCreateCatalogs()
        {
            if(NewEffectiveDate == null)
            {
                return false;
            }

            if(NewExpirationDate == null)
            {
                return false;
            }

            if(((int?)DecimalRound).IsNullOrZero())
            {
                return false;
            }

            if(((decimal?)IncrementPercentage).IsNullOrZero())
            {
                return false;
            }

            return true;
        }

        public async void CreateCatalogs()
        {
            // The selection is copied with ToList because each call below removes its catalog from
            // PurchaseCatalogs, and changing an ObservableCollection while enumerating it would
            // throw.
            var purchaseCatalogs = this.PurchaseCatalogs.Where(x => x.IsSelected).ToList();
            foreach (var purchaseCatalog in purchaseCatalogs)
            {
                _createNewPurchaseCatalogAndCloseOriginal(purchaseCatalog);               
            }
        }

        private void _setIsSelectedToAll()
        {
            foreach (var purchaseCatalog in this.PurchaseCatalogs)
            {
                purchaseCatalog.IsSelected = SelectAll;
            }
        }

        /// <summary>
        /// Duplicates the catalog through DbContext, gives the copy the new dates and an exchange
        /// rate for its currency at NewEffectiveDate, and raises every row price by
        /// IncrementPercentage. It then closes the original and saves both catalogs.
        /// </summary>
        private bool _createNewPurchaseCatalogAndCloseOriginal(PurchaseCatalogModel purchaseCatalogModel)
        {
            var newPurchaseCatalog = new PurchaseCatalogModel(purchaseCatalogModel.Duplicate(DbContext));
            newPurchaseCatalog.Entity.EffectiveDate = this.NewEffectiveDate;
            newPurchaseCatalog.Entity.ExpirationDate = this.NewExpirationDate;

            // exchangeRateValue is stored as returned. A rate of 0 makes the row conversions below
            // yield 0 instead of dividing by zero.
            CurrencyModel.TryGetCurrencyExchangeRate(newPurchaseCatalog.Entity.CurrencyId, this.NewEffectiveDate, DbContext, out decimal exchangeRateValue);
            newPurchaseCatalog.Entity.ExchangeRateValue = exchangeRateValue;

            // IncrementPercentage 5 gives a multiplier of 1.05; -10 gives 0.9.
            decimal multiplier = 1 + (IncrementPercentage / 100);
            // For a row with ExchangedValuePerUnit, that amount is scaled and rounded first, and
            // ValuePerUnit is then the rounded amount divided by the rate: 10 × 1.05 = 10.5, which
            // is 8.4 at a rate of 1.25. Rows without it scale ValuePerUnit directly, with a null
            // ValuePerUnit counting as 0.
            foreach ( var purchaseCatalogRow in newPurchaseCatalog.Entity.PurchaseCatalogRows)
            {
                if(SelectedRoundType == 0) // Arrotondameno superiore
                {
                    if (purchaseCatalogRow.ExchangedValuePerUnit != null)
                    {
                        // AwayFromZero only changes exact midpoints: at 2 decimals, 1.005 becomes
                        // 1.01.
                        purchaseCatalogRow.ExchangedValuePerUnit = Math.Round((decimal)purchaseCatalogRow.ExchangedValuePerUnit * multiplier, this.DecimalRound, MidpointRounding.AwayFromZero);
                        purchaseCatalogRow.ValuePerUnit = Math.Round(newPurchaseCatalog.Entity.ExchangeRateValue == 0 ? 0 : (decimal)purchaseCatalogRow.ExchangedValuePerUnit / newPurchaseCatalog.Entity.ExchangeRateValue, this.DecimalRound, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        purchaseCatalogRow.ValuePerUnit = Math.Round(purchaseCatalogRow.ValuePerUnit.GetValueOrDefault() * multiplier, this.DecimalRound, MidpointRounding.AwayFromZero);
                    }
                }

                if (SelectedRoundType == 1) // Arrotondameno inferiore
                {
                    if (purchaseCatalogRow.ExchangedValuePerUnit != null)
                    {
                        // ToEven sends midpoints to the even digit: at 2 decimals, 1.005 becomes
                        // 1.00 and 1.015 becomes 1.02.
                        purchaseCatalogRow.ExchangedValuePerUnit = Math.Round((decimal)purchaseCatalogRow.ExchangedValuePerUnit * multiplier, this.DecimalRound, MidpointRounding.ToEven);
                        purchaseCatalogRow.ValuePerUnit = Math.Round(newPurchaseCatalog.Entity.ExchangeRateValue == 0 ? 0 : (decimal)purchaseCatalogRow.ExchangedValuePerUnit / newPurchaseCatalog.Entity.ExchangeRateValue, this.DecimalRound, MidpointRounding.ToEven);
                    }
                    else
                    {
                        purchaseCatalogRow.ValuePerUnit = Math.Round(purchaseCatalogRow.ValuePerUnit.GetValueOrDefault() * multiplier, this.DecimalRound, MidpointRounding.ToEven);
                    }
                }

                if (SelectedRoundType == 2) // Arrotondameno aritmetico (predefinito)
                {
                    if (purchaseCatalogRow.ExchangedValuePerUnit != null)
                    {
                        purchaseCatalogRow.ExchangedValuePerUnit = Math.Round((decimal)purchaseCatalogRow.ExchangedValuePerUnit * multiplier, this.DecimalRound);
                        purchaseCatalogRow.ValuePerUnit = Math.Round(newPurchaseCatalog.Entity.ExchangeRateValue == 0 ? 0 : (decimal)purchaseCatalogRow.ExchangedValuePerUnit / newPurchaseCatalog.Entity.ExchangeRateValue, this.DecimalRound);
                    }
                    else
                    {
                        purchaseCatalogRow.ValuePerUnit = Math.Round(purchaseCatalogRow.ValuePerUnit.GetValueOrDefault() * multiplier, this.DecimalRound);
                    }
                }
                    
                
            }

            // The original closes the day before the copy starts, e.g. a NewEffectiveDate of Jun
            // 10 sets it to Jun 9, so the two validity spans meet. The original is saved and
            // removed from the list before the copy is saved, so if saving the copy fails, the
            // original is already closed.
            purchaseCatalogModel.Entity.ExpirationDate = this.NewEffectiveDate.AddDays(-1);
            purchaseCatalogModel.Save(DbContext);
            this.PurchaseCatalogs.Remove(purchaseCatalogModel);

            newPurchaseCatalog.Save(DbContext);

            return false;
        }

        public override Task OnValidationTickElapsed()
        {
            // Refreshes the create command on each tick, because IncrementPercentage, DecimalRound
            // and the new dates change without raising notifications.
            this.CreateCatalogsCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Left empty, so culture changes refresh nothing in this view model.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target,
            PropertyChangedEventArgs args)
        {
        }

        #endregion
    }
}
