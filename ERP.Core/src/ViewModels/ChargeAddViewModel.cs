/*
 * Edits a charge line that belongs to a sales order row, quote row or contract row, reached
 * through a charges inner editable list. Initialize links the charge to its parent row, may prefix
 * Description3 with the inherited product code, and picks a default transaction type from the
 * customer's charge type. Setting the product, linked product or quantity re-runs the sales
 * catalogue price lookup, using the customer, currency and date of the parent list. Commands copy
 * product descriptions, open a price selector and write a catalogue row. A validation tick
 * refreshes their enabled state. Saving only adds the entity to the parent list's collection.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Charges;
using ERP.Core.ViewModels.Charges;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class ChargeAddViewModel : BaseAddViewModel<ChargeModel, Charge>
    {
        #region Private Vars

        /// <summary>
        /// The two combo dictionaries are built on first read and kept for the life of the view
        /// model, so new or deleted records appear only in a new instance.
        /// </summary>
        private Dictionary<int, string> _transactionTypeComboItems;
        private Dictionary<int, string> _productGroupComboItems;
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        private int? _linkedProductGroupId;
        private ProductsDynaSearchListViewModel _linkedProductsDynaSearchListViewModel;
        private DelegateCommand _createOrUpdateSalesCatalogRowCommand;
        private DelegateCommand _priceSelectionCommand;
        private DelegateCommand _setProductDescriptionCommand;
        private DelegateCommand _setLinkedProductDescriptionCommand;
        private int? _productGroupId;
        private int? _parsedDecimalNumber;
        #endregion
        #region Public Vars

        public Dictionary<int, string> TransactionTypeComboItems
        {
            get
            {
                if (_transactionTypeComboItems == null)
                {
                    using (TransactionTypeModel transactionTypeModel = new TransactionTypeModel())
                    {
                        // Both ids come from settings. Together they keep only outbound
                        // transaction types for customer accounts. Each entry is keyed by Id with
                        // a "Code - Description" label, so code A1 with description Freight shows
                        // as "A1 - Freight".
                        var customerAccountType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
                        var outboundTransactionType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
                        _transactionTypeComboItems = transactionTypeModel.GetEntities(x => !x.IsDeleted && x.TreatmentId == outboundTransactionType && x.AccountTypeId == customerAccountType).Select(
                            x => new
                            {
                                key = x.Id,
                                value = $"{x.Code} - {x.Description}"
                            }
                        ).ToDictionary(x => x.key, x => x.value);
                    }
                }
                return _transactionTypeComboItems;
            }
        }

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (ProductGroupModel productGroupModel = new ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted).Select(
                            x => new
                            {
                                key = x.Id,
                                value = $"{x.Code} - {x.Description}"
                            }
                        ).ToDictionary(x => x.key, x => x.value);
                    }
                }
                return _productGroupComboItems;
            }
        }

        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId, Window, true);
                    _productsDynaSearchListViewModel.CanAddPermission = false;
                    // The lambda reads ProductGroupId each time it is evaluated, not once when it
                    // is added, so changing the group changes later searches. A null group adds no
                    // filter.
                    _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => ProductGroupId != null ? x.ProductGroupId == ProductGroupId : true);
                }
                return _productsDynaSearchListViewModel;
            }
        }

        public int? LinkedProductGroupId
        {
            get
            {
                // The group is derived from the linked product only while the cached value is null
                // or 0 and a linked product is set. After that the cached value wins until the
                // setter changes it.
                if (_linkedProductGroupId.IsNullOrZero() && !Model.Entity.LinkedProductId.IsNullOrZero())
                {
                    _linkedProductGroupId = Model.LinkedProduct.ProductGroupId;
                }
                return _linkedProductGroupId;
            }
            set
            {
                _linkedProductGroupId = value;
                // Clearing the linked product goes through its setter. That setter repeats the
                // price lookup, refreshes the description command and notifies both linked
                // properties, so a product from the old group cannot remain selected.
                LinkedProductId = 0;
                NotifyPropertyChanged("LinkedProductGroupId");
            }
        }

        public ProductsDynaSearchListViewModel LinkedProductsDynaSearchListViewModel
        {
            get
            {
                if (_linkedProductsDynaSearchListViewModel == null)
                {
                    _linkedProductsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId, Window, true);
                    _linkedProductsDynaSearchListViewModel.CanAddPermission = false;
                    // This filter uses LinkedProductGroupId in the same way as the product list
                    // uses ProductGroupId, and it also applies no filter when the group is null.
                    _linkedProductsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => LinkedProductGroupId != null ? x.ProductGroupId == LinkedProductGroupId : true);
                }
                return _linkedProductsDynaSearchListViewModel;
            }
        }

        public DelegateCommand CreateOrUpdateSalesCatalogRowCommand
        {
            get
            {
                if (_createOrUpdateSalesCatalogRowCommand == null)
                {
                    _createOrUpdateSalesCatalogRowCommand = new DelegateCommand(param => CreateOrUpdateSalesCatalogRow(), param => CanCreateOrUpdateSalesCatalogRow());
                }
                return _createOrUpdateSalesCatalogRowCommand;
            }
        }

        public DelegateCommand PriceSelectionCommand
        {
            get
            {
                if (_priceSelectionCommand == null)
                {
                    _priceSelectionCommand = new DelegateCommand(param => OpenPriceSelector(), param => CaneOpenPriceSelector());
                }
                return _priceSelectionCommand;
            }
        }

        public DelegateCommand SetProductDescriptionCommand
        {
            get
            {
                if (_setProductDescriptionCommand == null)
                {
                    _setProductDescriptionCommand = new DelegateCommand(param => SetProductDescription(), param => CanSetProductDescription());
                }
                return _setProductDescriptionCommand;
            }
        }

        public DelegateCommand SetLinkedProductDescriptionCommand
        {
            get
            {
                if (_setLinkedProductDescriptionCommand == null)
                {
                    _setLinkedProductDescriptionCommand = new DelegateCommand(param => SetLinkedProductDescription(), param => CanSetLinkedProductDescription());
                }
                return _setLinkedProductDescriptionCommand;
            }
        }

        public int ProductId
        {
            get
            {
                return Model.ProductId;
            }
            set
            {
                Model.ProductId = value;
                // The price is looked up before the notifications, so bindings that react to
                // ProductId already see the new price. The description command is re-checked
                // because it depends on ProductId being nonzero.
                GetPriceFromSalesCatalog();
                SetProductDescriptionCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged("ProductGroupId");
                NotifyPropertyChanged("ProductId");
                NotifyPropertyChanged("ParsedDecimalsNumber");
            }
        }

        public int? ProductGroupId
        {
            get
            {
                if (_productGroupId.IsNullOrZero() && !Model.Entity.ProductId.IsNullOrZero())
                {
                    // This works like LinkedProductGroupId. The group is loaded from the product
                    // only while no nonzero group is cached.
                    _productGroupId = Model.Product.ProductGroupId;
                }
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                // Assigning 0 through the ProductId setter rather than the model clears the
                // product and re-runs the price lookup. With product 0 and no linked product, the
                // lookup leaves Price as it was.
                ProductId = 0;
                NotifyPropertyChanged("ProductGroupId");
                NotifyPropertyChanged("ParsedDecimalsNumber");
                NotifyPropertyChanged("ProductId");
            }
        }

        public int? ParsedDecimalsNumber
        {
            get
            {
                return Model.ParsedDecimalsNumber;
            }
            set
            {
                _parsedDecimalNumber = value;
                NotifyPropertyChanged("ParsedDecimalsNumber");
            }
        }

        public decimal Quantity
        {
            get
            {
                return Model.Entity.Quantity;
            }
            set
            {
                Model.Entity.Quantity = value;
                // A change in quantity can select a different catalogue lot price. With quantity
                // 0, the lookup does nothing and the old price stays.
                GetPriceFromSalesCatalog();
                NotifyPropertyChanged("Quantity");
            }
        }

        public int? LinkedProductId
        {
            get
            {
                return Model.LinkedProductId;
            }
            set
            {
                Model.LinkedProductId = value;
                GetPriceFromSalesCatalog();
                SetLinkedProductDescriptionCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged("LinkedProductGroupId");
                NotifyPropertyChanged("LinkedProductId");
            }
        }
        #endregion
        #region Constructor

        public ChargeAddViewModel(IEditableListViewModel<ChargeModel, Charge> editableListViewModel, ChargeModel entityModel) : base(editableListViewModel, entityModel)
        {
            // This constructor does not call Initialize. No parent row, inherited description or
            // default transaction type is set here, and it does not need a charges inner list.
            Model.Entity.CustomerReferenceDate = DateTime.Now;
        }

        public ChargeAddViewModel(BaseInnerEditableListViewModel<ChargeModel, Charge> innerEditableListViewModel, ChargeModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
            // Initialize casts SourceInnerEditableListViewModel to
            // ChargesInnerEditableListViewModel, so this constructor only works with that list
            // type.
            Initialize();
        }

        #endregion

        public void Initialize()
        {
            int? inheritableProductId;
            Model.Entity.CustomerReferenceDate = DateTime.Now;
            // The parents are checked in order: sales order row first, then quote row, then
            // contract row. When neither of the first two is set, FatherContractRow is used
            // without a null check, so one of the three parents must be present.
            if (((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).FatherSalesOrderRow != null)
            {
                // The product id is inherited only when the Charges.InheritsProductCodeFromRow
                // setting is true. Otherwise it is null and Description3 is left alone.
                inheritableProductId = (AppSettings.GetValue<bool>("Charges.InheritsProductCodeFromRow") ? ((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).FatherSalesOrderRow.ProductId : default(int?));
                Model.Entity.SalesOrderRowId = ((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).FatherSalesOrderRow.Id;
                Model.Entity.SalesOrderRow = ((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).FatherSalesOrderRow;
            }
            else if (((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).FatherQuoteRow != null)
            {
                inheritableProductId = (AppSettings.GetValue<bool>("Charges.InheritsProductCodeFromRow") ? ((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).FatherQuoteRow.ProductId : default(int?));
                Model.Entity.QuoteRowId = ((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).FatherQuoteRow.Id;
                Model.Entity.QuoteRow = ((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).FatherQuoteRow;
            }
            else
            {
                inheritableProductId = (AppSettings.GetValue<bool>("Charges.InheritsProductCodeFromRow") ? ((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).FatherContractRow.ProductId : default(int?));
                Model.Entity.ContractRowId = ((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).FatherContractRow.Id;
                Model.Entity.ContractRow = ((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).FatherContractRow;
            }
            // Only the product code is read from the database. If no product matches, the code is
            // null and Description3 ends with the label followed by a space.
            if (!inheritableProductId.IsNullOrZero())
            {
                var productCode = DbContext.Products.Where(x => x.Id == inheritableProductId).Select(x => x.Code).FirstOrDefault();
                Model.Entity.Description3 = $"{App.Resources.GetByKey("Entities.Charge.ByProduct.Label")} {productCode}";
            }

            // The default transaction type is chosen last, using the customer of the parent list.
            _setTransactionTypes(((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).CustomerId);
        }
        /// <summary>
        /// Picks a default transaction type from the customer's charge type. The new-document
        /// charge type uses the separate-document code. The outbound charge type uses the
        /// same-document code and also sets IsAdvance. If both setting codes are blank, nothing
        /// changes.
        /// </summary>
        private void _setTransactionTypes(int customerId)
        {
            string separateTransactionTypeCode = AppSettings.GetValue("Charges.DefaultSeparateDocumentTransactionTypeCode");
            string sameTransactionTypeCode = AppSettings.GetValue("Charges.DefaultSameDocumentTransactionTypeCode");
            if (!string.IsNullOrWhiteSpace(separateTransactionTypeCode) || !string.IsNullOrWhiteSpace(sameTransactionTypeCode))
            {
                // A missing customer and a null ChargeTypeId both become 0 through ?? 0. A charge
                // type of 0 then matches neither branch below, unless one of the ChargeModel ids
                // is itself 0.
                int? customerChargeTypeId = DbContext.Customers.Where(x => x.Id == customerId).FirstOrDefault()?.ChargeTypeId ?? 0;
                if (!customerChargeTypeId.HasValue)
                {
                    return;
                }
                if (customerChargeTypeId.Value == ChargeModel.NewDocumentTypeId)
                {
                    int transactionTypeId = DbContext.TransactionTypes.Where(x => !x.IsDeleted && x.Code == separateTransactionTypeCode).FirstOrDefault()?.Id ?? 0;
                    // If no undeleted type has the configured code, the Id falls back to 0 and the
                    // method goes on to the next check instead of returning.
                    if (transactionTypeId != 0)
                    {
                        Model.Entity.TransactionTypeId = transactionTypeId;
                        return;
                    }
                }
                if (customerChargeTypeId.Value == ChargeModel.OutboundDocumentTypeId)
                {
                    // An example: a customer with the outbound charge type gets the type whose
                    // code matches the same-document setting, and the charge is flagged as an
                    // advance. A blank or unmatched code leaves both fields unchanged.
                    int transactionTypeId = DbContext.TransactionTypes.Where(x => !x.IsDeleted && x.Code == sameTransactionTypeCode).FirstOrDefault()?.Id ?? 0;
                    if (transactionTypeId != 0)
                    {
                        Model.Entity.TransactionTypeId = transactionTypeId;
                        Model.Entity.IsAdvance = true;
                        return;
                    }
                }
            }
        }

        #region Methods

        /// <summary>
        /// Cancelling leaves the entity and the parent collection as they are.
        /// </summary>
        public async override Task CancelAsync()
        {

        }

        /// <summary>
        /// The Contains check stops a second save of the same entity from adding it twice. The
        /// ModelsList notification makes the parent list redraw. Nothing is written to the database
        /// here, and the result is always true.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        /// <summary>
        /// The command is enabled only when the parent list has a customer, a product or linked
        /// product is set, and both quantity and price are nonzero.
        /// </summary>
        public bool CanCreateOrUpdateSalesCatalogRow()
        {
            var innerEditableListViewModel = SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel;

            if (!innerEditableListViewModel.CustomerId.IsNullOrZero())
            {
                if (!Model.Entity.ProductId.IsNullOrZero() || !Model.Entity.LinkedProductId.IsNullOrZero())
                {
                    if (!Model.Entity.Quantity.IsNullOrZero())
                    {
                        if (!Model.Entity.Price.IsNullOrZero())
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public void CreateOrUpdateSalesCatalogRow()
        {
            var innerEditableListViewModel = SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel;
            // When a linked product is set, it takes precedence over the product, the same rule
            // the price lookup uses. The current time is passed as the date.
            if (!Model.Entity.LinkedProductId.IsNullOrZero())
            {
                SalesCatalogRowModel.CreateOrUpdateSalesCatalogRow(innerEditableListViewModel.CustomerId, innerEditableListViewModel.CurrencyId, Window, Model.Entity.LinkedProductId.Value, Model.Entity.Quantity, Model.Entity.Price, DateTime.Now, null);
                return;
            }
            SalesCatalogRowModel.CreateOrUpdateSalesCatalogRow(innerEditableListViewModel.CustomerId, innerEditableListViewModel.CurrencyId, Window, Model.ProductId, Model.Entity.Quantity, Model.Entity.Price, DateTime.Now, null);
        }

        public void OpenPriceSelector()
        {
            var innerEditableListViewModel = SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel;
            Child child = null;
            // The selector gets the model itself together with the parent list's currency and
            // customer. The dialog sizes to its content, but its height is capped at 800.
            child = new Child(new ChargesAndSalesCatalogsPriceSelector(Model, innerEditableListViewModel.CurrencyId, innerEditableListViewModel.CustomerId))
            {
                SizeToContent = System.Windows.SizeToContent.WidthAndHeight,
                MaxHeight = 800
            };
            if (child != null)
            {
                WindowsManager.OpenWindowDialog(child, Window, "Orders.PriceSelection.Title.Label");
            }
        }

        /// <summary>
        /// Unlike the price lookup, this requires the product and does not accept the linked
        /// product alone. The quantity and the parent list's customer must also be nonzero.
        /// </summary>
        public bool CaneOpenPriceSelector()
        {
            return
                !Quantity.IsNullOrZero()
                && !ProductId.IsNullOrZero()
                && !((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).CustomerId.IsNullOrZero();
        }

        /// <summary>
        /// A catalogue price is only looked up when there is a product or linked product and a
        /// nonzero quantity. Otherwise Price is left as is. The linked product is used when it is
        /// set and not 0, and the document date is passed as both dates.
        /// </summary>
        public void GetPriceFromSalesCatalog()
        {
            // A null date in the parent list becomes default(DateTime) through GetValueOrDefault.
            // The lot information from the out parameter is discarded.
            var currencyId = ((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).CurrencyId;
            var customerId = ((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).CustomerId;
            var date = ((ChargesInnerEditableListViewModel)SourceInnerEditableListViewModel).Date;
            if (!Model.Entity.ProductId.IsNullOrZero() || !Model.Entity.LinkedProductId.IsNullOrZero())
            {
                if (!Model.Entity.Quantity.IsNullOrZero())
                {
                    // An example: with product 12, no linked product and quantity 5, the price
                    // becomes the catalogue lot price for product 12 at quantity 5. With linked
                    // product 7 also set, product 7 is priced instead.
                    Model.Entity.Price = !Model.Entity.LinkedProductId.IsNullOrZero() ?
                        SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(customerId, null, currencyId, Model.Entity.LinkedProductId.Value, Model.Entity.Quantity, out _, date.GetValueOrDefault(), date.GetValueOrDefault())
                        : SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(customerId, null, currencyId, Model.Entity.ProductId, Model.Entity.Quantity, out _, date.GetValueOrDefault(), date.GetValueOrDefault());
                }
            }
        }

        public bool CanSetProductDescription()
        {
            return !Model.Entity.ProductId.IsNullOrZero();
        }

        /// <summary>
        /// Description3 is kept when the inherits setting is on. This preserves the product-code
        /// text that Initialize may have written.
        /// </summary>
        public void SetProductDescription()
        {
            Model.Entity.Description1 = Model.Product.Description1;
            Model.Entity.Description2 = Model.Product.Description2;
            Model.Entity.Description3 = !AppSettings.GetValue<bool>("Charges.InheritsProductCodeFromRow") ? Model.Product.Description3 : Model.Entity.Description3;
        }

        public bool CanSetLinkedProductDescription()
        {
            return !Model.Entity.LinkedProductId.IsNullOrZero();
        }

        public void SetLinkedProductDescription()
        {
            // These copy descriptions like SetProductDescription does, but they read from the
            // linked product.
            Model.Entity.Description1 = Model.LinkedProduct.Description1;
            Model.Entity.Description2 = Model.LinkedProduct.Description2;
            Model.Entity.Description3 = !AppSettings.GetValue<bool>("Charges.InheritsProductCodeFromRow") ? Model.LinkedProduct.Description3 : Model.Entity.Description3;
        }

        #endregion

        /// <summary>
        /// Each tick re-checks the two commands. Their conditions depend on values such as Price
        /// and the parent list's customer, and the setters here do not signal changes to them.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            CreateOrUpdateSalesCatalogRowCommand.RaiseCanExecuteChanged();
            PriceSelectionCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
    }
}
