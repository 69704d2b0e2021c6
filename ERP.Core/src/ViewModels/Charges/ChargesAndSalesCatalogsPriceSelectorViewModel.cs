/*
 * Lets the user pick a price for a charge from two lists: the customer's sales catalog lots and
 * existing charges for the same product, or for the charge's linked product when it has one. The
 * constructor copies ids and quantity from the charge, fixes the reference date at today and
 * builds both lists at once. Each Show* toggle rebuilds both lists from the database. Choosing an
 * entry through SelectPriceCommand writes the price onto the charge entity and closes the window.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Database;
using System.Data.Entity;
using ERP.Core.Components;
using ERP.Database.Views;
using SalesCatalogRowLotItem = ERP.Core.ViewModels.SalesOrderRows.SalesCatalogRowLotItem;

namespace ERP.Core.ViewModels.Charges
{
    public class ChargesAndSalesCatalogsPriceSelectorViewModel: BaseViewModel
    {
        #region Variables

        /// <summary>
        /// Source of ProductId, ChargeLinkedProductId and Quantity, which are copied from it once
        /// in the constructor; later changes to the entity do not reach those fields.
        /// </summary>
        public ChargeModel ChargeModel;
        public int CurrencyId;
        public int CustomerId;
        public int ProductId;
        public int? ChargeLinkedProductId;
        public decimal Quantity;

        /// <summary>
        /// Only _showOutOfScale starts from CustomizedCode.IsDrabeRia(); the other three flags
        /// start false, so expired rows, future rows and charges of a different quantity are hidden
        /// at first.
        /// </summary>
        bool _showExpired, _showFuturePrices, _showChargesOutOfScale, _showOutOfScale = CustomizedCode.IsDrabeRia();

        decimal _price;

        DelegateCommand _selectPriceCommand;

        #endregion

        #region Properties

        public ObservableCollection<SalesCatalogRowLotItem> CatalogsList { get; set; }
        public ObservableCollection<Charge> ChargesList { get; set; }

        /// <summary>
        /// Each Show* setter reruns BuildLists, so every toggle queries the database again and
        /// replaces both collections.
        /// </summary>
        public bool ShowExpired
        {
            get { return _showExpired; }
            set { _showExpired = value;
                BuildLists(); }
        }

        public bool ShowFuturePrices
        {
            get { return _showFuturePrices; }
            set { _showFuturePrices = value;
                BuildLists(); }
        }

        public bool ShowOutOfScale
        {
            get { return _showOutOfScale; }
            set { _showOutOfScale = value;
                BuildLists(); }
        }

        public bool ShowChargesOutOfScale
        {
            get { return _showChargesOutOfScale; }
            set { _showChargesOutOfScale = value;
                BuildLists(); }
        }

        public decimal Price
        {
            get { return _price; }
            set { _price = value;
                NotifyPropertyChanged("Price");
            }
        }

        /// <summary>
        /// Evaluated on every read from the current CurrencyId and ProductId.
        /// </summary>
        public int ParsedPriceDecimalsNumber => CurrencyModel.GetCurrencyDecimals(CurrencyId, ProductId);

        DateTime Date { get; set; }

        /// <summary>
        /// Created on first access and reused afterwards; its parameter is passed to SelectPrice.
        /// </summary>
        public DelegateCommand SelectPriceCommand
        {
            get
            {
                if (_selectPriceCommand == null)
                {
                    _selectPriceCommand = new DelegateCommand(param => SelectPrice(param));
                }

                return _selectPriceCommand;
            }
        }

        #endregion

        #region Constructor

        public ChargesAndSalesCatalogsPriceSelectorViewModel(ChargeModel chargeModel, int currencyId, int customerId) : base(true)
        {
            CurrencyId = currencyId;
            CustomerId = customerId;
            ChargeModel = chargeModel;
            // chargeModel and its Entity are dereferenced here, so neither may be null.
            ProductId = chargeModel.Entity.ProductId;
            ChargeLinkedProductId = chargeModel.Entity.LinkedProductId;
            Quantity = chargeModel.Entity.Quantity;
            // Date must be set before BuildLists, whose expiry and effective-date filters compare
            // against it.
            Date = DateTime.Today;

            BuildLists();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Composes each query step by step, so every filter adds a condition before anything runs.
        /// Both collections are replaced rather than edited, which is why the two change
        /// notifications at the end are needed.
        /// </summary>
        public void BuildLists()
        {
            var sales = DbContext.SalesCatalogRowLots.Where(x => !x.IsDeleted && x.SalesCatalogRow.CustomerId == CustomerId);

            // Example: with LinkedProductId 42 and ProductId 7, catalog rows of product 42 are
            // selected; when IsNullOrZero holds for the linked id, rows of product 7 are used
            // instead.
            if (!ChargeLinkedProductId.IsNullOrZero())
            {
                sales = sales.Where(x => x.SalesCatalogRow.ProductId == ChargeLinkedProductId);
            }
            else
            {
                sales = sales.Where(x => x.SalesCatalogRow.ProductId == ProductId);
            }

            if (!ShowExpired)
            {
                // TruncateTime compares dates only, so a row expiring today at 18:00 still counts
                // as valid today.
                sales = sales.Where(x => DbFunctions.TruncateTime(x.SalesCatalogRow.ExpirationDate) >= DbFunctions.TruncateTime(Date));
            }

            if (!ShowFuturePrices)
            {
                sales = sales.Where(x => DbFunctions.TruncateTime(x.SalesCatalogRow.EffectiveDate) <= DbFunctions.TruncateTime(Date));
            }
            
            // Hides lots whose quantity is below the charge quantity, for example a lot of 10 when
            // 20 are charged; this filter is never applied when IsVellalor is true.
            if (!ShowOutOfScale && !CustomizedCode.IsVellalor())
            {
                sales = sales.Where(x => x.Quantity >= Quantity);
            }

            // Sorting happens in memory after ToList: a lot of quantity 10 comes before one of 50,
            // and of two lots of 10 the later EffectiveDate comes first. AsNoTracking keeps the
            // loaded rows out of the context.
            var salesCatalogRowLotItems = sales.Include(x => x.SalesCatalogRow.Product.MainMeasureUnit)
                                               .Include(x => x.SalesCatalogRow.Product.ProductGroup)
                                               .Include(x => x.SalesCatalogRow.Destination)
                                               .AsNoTracking()                                    
                                               .ToList()
                                               .OrderBy(x => x.Quantity)
                                               .ThenByDescending(x => x.SalesCatalogRow.EffectiveDate)
                                               .Select(x => new SalesCatalogRowLotItem(x, DbContext)).ToList();

            var charges = DbContext.Charges.Where(x => !x.IsDeleted);

            if (!ChargeLinkedProductId.IsNullOrZero())
            {
                charges = charges.Where(x => x.LinkedProductId == ChargeLinkedProductId);
            }
            else
            {
                charges = charges.Where(x => x.ProductId == ProductId);
            }

            // With the flag off, only charges of exactly the same quantity remain, e.g. 20 matches
            // 20 but not 19.5; the catalog filter above is a lower bound instead.
            if (!ShowChargesOutOfScale)
            {
                charges = charges.Where(x => x.Quantity == Quantity);
            }

            // Charges are sorted in the database, highest SalesOrderRowId first, then by ascending
            // quantity.
            var chargesList = charges.Include(x => x.Product.MainMeasureUnit)
                                     .Include(x => x.Product.ProductGroup)
                                     .AsNoTracking()
                                     .OrderByDescending(x => x.SalesOrderRowId)
                                     .ThenBy(x => x.Quantity)
                                     .ToList();            

            CatalogsList = new ObservableCollection<SalesCatalogRowLotItem>(salesCatalogRowLotItems);
            ChargesList = new ObservableCollection<Charge>(chargesList);
            NotifyPropertyChanged("CatalogsList");
            NotifyPropertyChanged("ChargesList");

        }

        /// <summary>
        /// param must be a boxed decimal; any other type, even a boxed int, makes the cast throw.
        /// The value goes straight to the charge entity, not to the Price property.
        /// </summary>
        public void SelectPrice(object param)
        {
            ChargeModel.Entity.Price = (decimal)param;
            Window.Close();
        }

        #endregion
    }
}
