using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Charges;
using ERP.Core.ViewModels.Charges;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Products;
using ERP.Domain.Helpers;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.ViewModels.Quotes;
using ERP.Core.Interfaces;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Provides the ViewModel for an Charge Edition UserControl.
    /// </summary>
	public class ChargeEditViewModel : BaseEditViewModel<ChargeModel, Charge>
    {
        #region Attributes

        /// <summary>
        /// The Transaction Type combobox items.
        /// </summary>
        private Dictionary<int, string> _transactionTypeComboItems;

        /// <summary>
        /// The Product Group combobox items.
        /// </summary>
        private Dictionary<int, string> _productGroupComboItems;

        /// <summary>
        /// The ProductsDynaSearchListViewModel of the related Product DynaSearchList.
        /// </summary>
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;

        /// <summary>
        /// The Product Group Id of the linked Product.
        /// </summary>
        private int? _linkedProductGroupId;

        /// <summary>
        /// The ProductsDynaSearchListViewModel of the related linked Product DynaSearchList.
        /// </summary>
        private ProductsDynaSearchListViewModel _linkedProductsDynaSearchListViewModel;

        #region Commands

        /// <summary>
        /// The CreateOrUpdateSalesCatalogRowCommand command.
        /// </summary>
        private DelegateCommand _createOrUpdateSalesCatalogRowCommand;

        /// <summary>
        /// The PriceSelectionCommand command.
        /// </summary>
        private DelegateCommand _priceSelectionCommand;

        /// <summary>
        /// The SetProductDescriptionCommand command.
        /// </summary>
        private DelegateCommand _setProductDescriptionCommand;

        /// <summary>
        /// The SetLinkedProductDescriptionCommand command.
        /// </summary>
        private DelegateCommand _setLinkedProductDescriptionCommand;

        #endregion

        #region Model filters

        /// <summary>
        /// The Parsed decimals number number.
        /// </summary>
        private int? _parsedDecimalNumber;

        /// <summary>
        /// The Product Group Id of the product.
        /// </summary>
        private int? _productGroupId;

        #endregion

        #endregion

        #region Properties

        #region Comboboxes
        /// <summary>
        /// This property allow to store the TransactionType combobox items.
        /// </summary>
        public Dictionary<int, string> TransactionTypeComboItems
        {
            get
            {
                if (_transactionTypeComboItems == null)
                {
                    using (TransactionTypeModel TransactionTypeModel = new TransactionTypeModel())
                    {
                        // Only outbound transaction types for the customer account type are
                        // listed. Both ids come from the settings.
                        int customerTransactionTypeAccountType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");

                        int outboundTransactionTypeTreatment = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");

                        // The items are loaded once and cached. Each one shows as "Code -
                        // Description", keyed by id.
                        this._transactionTypeComboItems = TransactionTypeModel.GetEntities(filter: x => !x.IsDeleted && x.TreatmentId == outboundTransactionTypeTreatment && x.AccountTypeId == customerTransactionTypeAccountType).Select(x => new { x.Id, value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.value);
                    }

                }
                return this._transactionTypeComboItems;
            }
        }

        /// <summary>
        /// This property allow to store the ProductGroup combobox items.
        /// </summary>
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (ProductGroupModel productGroupModel = new ProductGroupModel())
                    {
                        // The list holds every product group that is not deleted, loaded once and
                        // cached.
                        this._productGroupComboItems = productGroupModel.GetEntities(filter: x => !x.IsDeleted).Select(x => new { x.Id, value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.value);
                    }

                }
                return this._productGroupComboItems;
            }
        }

        /// <summary>
        /// This property allow get products dynasearchlist view model.
        /// </summary>
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    this._productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId, Window);
                    // The search list only lets the user pick an existing product and offers no
                    // way to add a new one.
                    this._productsDynaSearchListViewModel.CanAddPermission = false;

                    // The filter reads ProductGroupId each time the search runs, not once when it
                    // is built, so a later change of group applies without rebuilding the list. A
                    // null group means no group filter.
                    this._productsDynaSearchListViewModel.DefaultWhereExpressions.Add((x) => (this.ProductGroupId != null ? x.ProductGroupId == this.ProductGroupId : true));
                }
                return _productsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// This property allow get/set the Product Group Id of the linked product.
        /// </summary>
        public int? LinkedProductGroupId
        {
            get
            {
                // The group is taken from the linked product only while the cached value is null
                // or 0 and a linked product is set. This lets a saved charge open with its group
                // filter already filled in.
                if (this._linkedProductGroupId.IsNullOrZero() && !this.Model.Entity.LinkedProductId.IsNullOrZero()) 
                {
                    this._linkedProductGroupId = this.Model.LinkedProduct.ProductGroupId;
                }
                return this._linkedProductGroupId;
            }
            set 
            { 
                this._linkedProductGroupId = value;

                this.LinkedProductId = 0;

                this.NotifyPropertyChanged(nameof(LinkedProductGroupId));
            }
        }

        /// <summary>
        /// This property allow get linked products dynasearchlist view model.
        /// </summary>
        public ProductsDynaSearchListViewModel LinkedProductsDynaSearchListViewModel
        {
            get
            {
                if (_linkedProductsDynaSearchListViewModel == null)
                {
                    // A charge without a linked product starts the search with id 0, which selects
                    // nothing.
                    this._linkedProductsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.LinkedProductId ?? 0, Window);
                    this._linkedProductsDynaSearchListViewModel.CanAddPermission = false;

                    // The filter reads LinkedProductGroupId each time the search runs. A null
                    // group lets every product through.
                    this._linkedProductsDynaSearchListViewModel.DefaultWhereExpressions.Add((x) => (this.LinkedProductGroupId != null ? x.ProductGroupId == this.LinkedProductGroupId : true));
                }
                return _linkedProductsDynaSearchListViewModel;
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// This property allows you to store the CreateOrUpdateSalesCatalogRowCommand Command.
        /// </summary>
        public DelegateCommand CreateOrUpdateSalesCatalogRowCommand
        {
            get
            {
                if (this._createOrUpdateSalesCatalogRowCommand == null)
                {
                    this._createOrUpdateSalesCatalogRowCommand = new DelegateCommand((param) => CreateOrUpdateSalesCatalogRow(), (param) => CanCreateOrUpdateSalesCatalogRow());
                }

                return this._createOrUpdateSalesCatalogRowCommand;
            }
        }

        /// <summary>
        /// This property allows you to store the PriceSelectionCommand Command.
        /// </summary>
        public DelegateCommand PriceSelectionCommand
        {
            get
            {
                if (this._priceSelectionCommand == null)
                {
                    this._priceSelectionCommand = new DelegateCommand((param) => this.OpenPriceSelector(), (param) => CaneOpenPriceSelector());
                }

                return this._priceSelectionCommand;
            }
        }

        /// <summary>
        /// This property allows you to store the SetProductDescriptionCommand Command.
        /// </summary>
        public DelegateCommand SetProductDescriptionCommand
        {
            get
            {
                if (this._setProductDescriptionCommand == null)
                {
                    this._setProductDescriptionCommand = new DelegateCommand((param) => this.SetProductDescription(), (param) => this.CanSetProductDescription());
                }

                return this._setProductDescriptionCommand;
            }
        }

        /// <summary>
        /// This property allows you to store the SetLinkedProductDescriptionCommand Command.
        /// </summary>
        public DelegateCommand SetLinkedProductDescriptionCommand
        {
            get
            {
                if (this._setLinkedProductDescriptionCommand == null)
                {
                    this._setLinkedProductDescriptionCommand = new DelegateCommand((param) => this.SetLinkedProductDescription(), (param) => this.CanSetLinkedProductDescription());
                }

                return this._setLinkedProductDescriptionCommand;
            }
        }
        #endregion

        /// <summary>
        /// This property allow get/set the ProductId.
        /// </summary>
        public int ProductId
        {
            get
            {
                return this.Model.ProductId;
            }
            set
            {
                this.Model.ProductId = value;
                // Choosing a product looks up the price from the catalog and then notifies the
                // group and the decimals, because both are derived from the product.
                this.GetPriceFromSalesCatalog();

                this.SetProductDescriptionCommand.RaiseCanExecuteChanged();

                this.NotifyPropertyChanged(nameof(ProductGroupId));
                this.NotifyPropertyChanged(nameof(this.ProductId));
                this.NotifyPropertyChanged(nameof(this.ParsedDecimalsNumber));
            }
        }

        /// <summary>
        /// This property allow get/set the Quantity.
        /// </summary>
        public decimal Quantity
        {
            get
            {
                return this.Model.Entity.Quantity;
            }
            set
            {
                this.Model.Entity.Quantity = value;
                // A new quantity can fall into a different lot of the catalog, so the price is
                // looked up again.
                this.GetPriceFromSalesCatalog();
                this.NotifyPropertyChanged(nameof(this.Quantity));
            }
        }
        /// <summary>
        /// This property allow get/set the LinkedProductId.
        /// </summary>
        public int? LinkedProductId
        {
            get
            {
                return this.Model.LinkedProductId;
            }
            set
            {
                this.Model.LinkedProductId = value;
                // Setting the linked product looks up the price again, because the linked product
                // decides the catalog price.
                this.GetPriceFromSalesCatalog();

                this.SetLinkedProductDescriptionCommand.RaiseCanExecuteChanged();

                this.NotifyPropertyChanged(nameof(LinkedProductGroupId));
                this.NotifyPropertyChanged(nameof(this.LinkedProductId));
            }
        }

        /// <summary>
        ///  This property allow get/set the ParsedDecimalsNumber.
        /// </summary>
        public int? ParsedDecimalsNumber
        {
            get { return Model.ParsedDecimalsNumber; }
            set
            {
                this._parsedDecimalNumber = value;
                this.NotifyPropertyChanged(nameof(ParsedDecimalsNumber));
            }
        }

        /// <summary>
        /// This property allow get/set the Product Group Id of the product.
        /// </summary>
        public int? ProductGroupId
        {
            get
            {
                // The group is read from the product only while the cached value is null or 0 and
                // a product is set. Once a group is cached, choosing another product does not
                // refresh it, so the filter keeps the group the user chose.
                if (this._productGroupId.IsNullOrZero() && !this.Model.Entity.ProductId.IsNullOrZero()) this._productGroupId = this.Model.Product.ProductGroupId;
                return this._productGroupId;
            }
            set
            {
                this._productGroupId = value;
                // Changing the group resets the product to 0, because the product picked before
                // may not belong to the new group. The setter then notifies ProductId again,
                // although the ProductId setter has already raised it.
                this.ProductId = 0;

                this.NotifyPropertyChanged(nameof(ProductGroupId));
                this.NotifyPropertyChanged(nameof(ParsedDecimalsNumber));
                this.NotifyPropertyChanged(nameof(ProductId));
            }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// ChargeEditViewModel´s constructor.
        /// </summary>
        /// <param name="editableListViewModel">The Charge SourceEditableListViewModel.</param>
        /// <param name="model">The Charge model to edit.</param>
        public ChargeEditViewModel(IEditableListViewModel<ChargeModel, Charge> editableListViewModel, ChargeModel model) : base(editableListViewModel, model) { }

        /// <summary>
        /// ChargeEditViewModel´s constructor.
        /// </summary>
        /// <param name="innerEditableListViewModel">The Charge InnerEditableListViewModel.</param>
        /// <param name="model">The Charge model to edit.</param>
        public ChargeEditViewModel(BaseInnerEditableListViewModel<ChargeModel, Charge> innerEditableListViewModel, ChargeModel model) : base(innerEditableListViewModel, model)
        {
            this.InitializeViewModel();
            // When this setting is on, Description3 holds a label followed by the product code of
            // the parent row. The description commands then leave Description3 as it is, so the
            // label is kept.
            if (AppSettings.GetValue<bool>("Charges.InheritsProductCodeFromRow"))
            {
                int productId;
                // The parent row is checked in this order: sales order row, then quote row, then
                // contract row.
                if ((this.SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel).FatherSalesOrderRow != null)
                {
                    productId = (this.SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel).FatherSalesOrderRow.ProductId;
                }
                else if ((this.SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel).FatherQuoteRow != null)
                {
                    productId = (this.SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel).FatherQuoteRow.ProductId;
                }
                else
                {
                    productId = (this.SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel).FatherContractRow.ProductId;

                }
                // A parent row without a product leaves Description3 as it is.
                if (!productId.IsNullOrZero())
                {
                    // FirstOrDefault gives null when no product has this id, and the label is then
                    // followed only by a space.
                    var productCode = this.DbContext.Products.Where(x => x.Id == productId).Select(x => x.Code).FirstOrDefault();

                    this.Model.Entity.Description3 = App.Resources.GetByKey("Entities.Charge.ByProduct.Label") + " " + productCode;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Allows saving the changes made to the Charge model.
        /// </summary>
        /// <returns>The task result contains the result of the operation.</returns>
        public override async Task<bool> SaveAsync()
        {
            // The charge is already edited in place on the entity, so saving only tells the parent
            // list to refresh, and the result is always true.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        /// <summary>
        /// Allows the cancellation of the editing of the model.
        /// </summary>
        /// <returns>The task result contains the result of the operation.</returns>
        public override async Task CancelAsync()
        {
        }

        /// <summary>
        /// Allows the deleting of the editing row.
        /// </summary>
        public override void Delete()
        {
            // Remove it from the father collection of entities
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);

            // If the charge is already saved, delete it from the DbContext, else detach the object from the DbContext
            if (!this.Model.Entity.IsNew) this.SourceInnerEditableListViewModel.DbContext.Set<Charge>().Remove(this.Model.Entity);
            else this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).State = System.Data.Entity.EntityState.Detached;

            // The parent list is told to refresh so that the removed charge disappears from the
            // view.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }

        /// <summary>
        /// This method checks if the charge can create or update a row in the sales catalog.
        /// </summary>
        /// <returns>If the charge can create or update a row in the sales catalog, it returns true, else it returns false.</returns>
        public bool CanCreateOrUpdateSalesCatalogRow()
        {
            ChargesInnerEditableListViewModel viewModel = this.SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel;
            bool customerIdIsntNullOrZero = !viewModel.CustomerId.IsNullOrZero();
            // The catalog needs a customer, a product (main or linked), a quantity that is not 0
            // and a price that is not 0. Saving a zero price to the catalog is never offered.
            bool productIdIsntNullOrZero = !this.Model.Entity.ProductId.IsNullOrZero() || !this.Model.Entity.LinkedProductId.IsNullOrZero();
            bool quantityIsntNullOrZero = !this.Model.Entity.Quantity.IsNullOrZero();
            bool priceisntNullOrZero = !this.Model.Entity.Price.IsNullOrZero();

            return customerIdIsntNullOrZero && productIdIsntNullOrZero && quantityIsntNullOrZero && priceisntNullOrZero;
        }

        /// <summary>
        /// This method allows you to create or update a row in the sales catalog.
        /// </summary>
        public void CreateOrUpdateSalesCatalogRow()
        {
            ChargesInnerEditableListViewModel viewModel = this.SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel;

            // The linked product is chosen when it is set and not 0, and the row is stamped with the
            // current time, not with the order date used for the price lookup.
            if (!Model.Entity.LinkedProductId.IsNullOrZero())
            {
                SalesCatalogRowModel.CreateOrUpdateSalesCatalogRow(viewModel.CustomerId, viewModel.CurrencyId, this.Window, Model.Entity.LinkedProductId.Value, Model.Entity.Quantity, Model.Entity.Price, DateTime.Now);
            }
            else
            {
                SalesCatalogRowModel.CreateOrUpdateSalesCatalogRow(viewModel.CustomerId, viewModel.CurrencyId, this.Window, Model.ProductId, Model.Entity.Quantity, Model.Entity.Price, DateTime.Now);
            }
        }

        /// <summary>
        /// This method opens the charge price_selector.
        /// </summary>
        public void OpenPriceSelector()
        {
            ChargesInnerEditableListViewModel viewModel = this.SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel;
            Child priceSelectorChild = null;

            // The picker works on this same model, so a price chosen there is written straight
            // into the charge.
            priceSelectorChild = new Child(new ChargesAndSalesCatalogsPriceSelector(this.Model, viewModel.CurrencyId, viewModel.CustomerId)) { SizeToContent = System.Windows.SizeToContent.WidthAndHeight, MaxHeight = 800 };

            if (priceSelectorChild != null) WindowsManager.OpenWindowDialog(priceSelectorChild, this.Window, "Orders.PriceSelection.Title.Label");
        }

        /// <summary>
        /// This method checks if the charge can open the price selector.
        /// </summary>
        /// <returns>If the charge can open the price selector, it returns true, else it returns false.</returns>
        public bool CaneOpenPriceSelector()
        {
            // The price picker is enabled only for the main product. A charge with only a linked
            // product cannot open it, unlike the catalog save.
            bool quantityIsntNullOrZero = !this.Quantity.IsNullOrZero();
            bool productIDIsntNullOrZero = !this.ProductId.IsNullOrZero();
            bool customerIdIsntNullOrZero = !((this.SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel).CustomerId).IsNullOrZero();

            return quantityIsntNullOrZero && productIDIsntNullOrZero && customerIdIsntNullOrZero;
        }

        /// <summary>
        /// This method allows you to get a price from the sales catalog.
        /// </summary>
        public void GetPriceFromSalesCatalog()
        {
            int currencyId =
                (this.SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel).CurrencyId;
            int customerId =
                (this.SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel).CustomerId;
            DateTime? date = (this.SourceInnerEditableListViewModel as ChargesInnerEditableListViewModel).Date;
            // The lookup runs only when there is a product or linked product and a quantity that
            // is not 0. Otherwise the current price is left as it is, so a price typed by hand is
            // not replaced by an empty lookup.
            if (!Model.Entity.ProductId.IsNullOrZero() || !Model.Entity.LinkedProductId.IsNullOrZero())
            {
                if (!Model.Entity.Quantity.IsNullOrZero())
                {
                    decimal price;
                    // A linked product takes priority over the main product as the key for the
                    // catalog price. CreateOrUpdateSalesCatalogRow uses the same order, so the
                    // price read here and the price saved there refer to the same product.
                    if (!this.Model.Entity.LinkedProductId.IsNullOrZero())
                    {
                        // The charge date is passed as both the start and the end of the validity
                        // range. The lot found for the quantity decides the price, and its other
                        // output is discarded.
                        price = SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(customerId, null, currencyId, (this.Model.Entity.LinkedProductId).Value, this.Model.Entity.Quantity, out _, date.GetValueOrDefault(), date.GetValueOrDefault());
                    }
                    else
                    {
                        price = SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(customerId, null, currencyId, this.Model.Entity.ProductId, this.Model.Entity.Quantity, out _, date.GetValueOrDefault(), date.GetValueOrDefault());
                    }

                    // This overwrites any price typed by hand each time the product, the linked
                    // product or the quantity changes.
                    Model.Entity.Price = price;
                }
            }
        }

        /// <summary>
        /// This method checks if the charge can set the product description.
        /// </summary>
        /// <returns>If the charge can set the product description, it returns true, else it returns false.</returns>
        public bool CanSetProductDescription()
        {
            bool productIdIsntNullOrZero = !this.Model.Entity.ProductId.IsNullOrZero();

            return productIdIsntNullOrZero;
        }

        /// <summary>
        /// This method sets the product description.
        /// </summary>
        public void SetProductDescription()
        {
            this.Model.Entity.Description1 = this.Model.Product.Description1;
            this.Model.Entity.Description2 = this.Model.Product.Description2;
            // When the parent row supplies the code, Description3 is kept. Otherwise all three
            // descriptions are copied from the product.
            this.Model.Entity.Description3 = AppSettings.GetValue<bool>("Charges.InheritsProductCodeFromRow") ? this.Model.Entity.Description3 : this.Model.Product.Description3;
        }

        /// <summary>
        /// This method checks if the charge can set the linked product description.
        /// </summary>
        /// <returns>If the charge can set the linked product description, it returns true, else it returns false.</returns>
        public bool CanSetLinkedProductDescription()
        {
            bool productIdIsntNullOrZero = !this.Model.Entity.LinkedProductId.IsNullOrZero();

            return productIdIsntNullOrZero;
        }

        /// <summary>
        /// This method sets the linked product description.
        /// </summary>
        public void SetLinkedProductDescription()
        {
            this.Model.Entity.Description1 = this.Model.LinkedProduct.Description1;
            this.Model.Entity.Description2 = this.Model.LinkedProduct.Description2;
            // This follows the same rule as SetProductDescription, applied to the linked product.
            this.Model.Entity.Description3 = AppSettings.GetValue<bool>("Charges.InheritsProductCodeFromRow") ? this.Model.Entity.Description3 : this.Model.LinkedProduct.Description3;
        }

        public override Task OnValidationTickElapsed()
        {
            // CanExecute depends on price, quantity and customer values that these commands do not
            // watch, so the command state is refreshed on every validation tick.
            this.CreateOrUpdateSalesCatalogRowCommand.RaiseCanExecuteChanged();
            this.PriceSelectionCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }
        #endregion
    }
}
