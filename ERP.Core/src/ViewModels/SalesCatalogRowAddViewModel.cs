/*
 * Drives the form that adds or edits a sales catalog row, which ties a customer, product, currency
 * and optional destination to a date range. Picker lists, the currency combo and the lots list are
 * built on first read and then reused. The lots list uses the DbContext set in the constructor,
 * while the destination lookups open short-lived contexts of their own. Saving first looks for an
 * overlapping live row, which the user may shorten to end the day before the new row starts. Only
 * then is the model saved and the source list refiltered.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.SalesCatalogRowLots;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using DynamicLinqInner = System.Linq.Dynamic.Core;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Core.ViewModels.CustomersDestinations;

namespace ERP.Core.ViewModels
{
    public class SalesCatalogRowAddViewModel : BaseAddViewModel<SalesCatalogRowModel, SalesCatalogRow>
    {
        #region Properties
        CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                if (_customersDynaSearchListViewModel == null)
                {
                    // The picker opens with the row's current CustomerId selected, and adding new
                    // customers from it is turned off.
                    _customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Model.Entity.CustomerId, Window);

                    _customersDynaSearchListViewModel.CanAddPermission = false;
                }
                return _customersDynaSearchListViewModel;
            }
        }

        CustomersDestinationsDynaSearchListViewModel _customersDestinationsDynaSearchListViewModel;
        public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsDynaSearchListViewModel
        {
            get
            {
                if (_customersDestinationsDynaSearchListViewModel == null)
                {
                    // The initial selection comes from CustomerDestinationId, which runs a
                    // database lookup.
                    _customersDestinationsDynaSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(CustomerDestinationId ?? 0, Window);
                    // The lambda reads this.Model each time the list queries, so it follows later
                    // customer changes; with CustomerId null or 0 every destination passes.
                    _customersDestinationsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => (this.Model.CustomerId == null || this.Model.CustomerId == 0) || (x.CustomerId == this.Model.CustomerId));
                }
                return _customersDestinationsDynaSearchListViewModel;
            }
        }

        ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId, Window, true);
                    _productsDynaSearchListViewModel.CanAddPermission = false;
                    // A product passes if its BomIsGeneric is true, if CustomerIds contains the
                    // customer id wrapped in commas, or if its type is in ProductTypes; for
                    // customer 12 the search is ",12,", which matches a stored ",5,12," but not
                    // ",112,".
                    _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => (x.BomIsGeneric != null ? x.BomIsGeneric.Value : false) || (x.CustomerIds.Contains("," + Model.Entity.CustomerId + ",")) || (ProductTypes.Contains(x.ProductTypeId)));
                }
                return _productsDynaSearchListViewModel;
            }
        }

        Dictionary<int, string> _currencyComboItems;
        public Dictionary<int, string> CurrencyComboItems
        {
            get
            {
                if (_currencyComboItems == null)
                {
                    using (var model = new CurrencyModel())
                    {
                        // The combo is loaded once, keyed by currency Id and showing "Code -
                        // Description", with deleted currencies left out.
                        _currencyComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _currencyComboItems;
            }
        }

        List<int> _productTypes;
        /// <summary>
        /// These product types are offered in the product picker whatever the selected customer.
        /// </summary>
        public List<int> ProductTypes
        {
            get
            {
                if (_productTypes == null)
                {
                    _productTypes = new List<int>();
                    _productTypes.Add(ProductGroupProductTypes.Pallet);
                    _productTypes.Add(ProductGroupProductTypes.ConversionMaterial);
                    _productTypes.Add(ProductGroupProductTypes.CorrugatorMaterial);
                    _productTypes.Add(ProductGroupProductTypes.ProtectionSheet);
                    _productTypes.Add(ProductGroupProductTypes.AngularProtection);
                    _productTypes.Add(ProductGroupProductTypes.MaterialBox);

                }
                return _productTypes;
            }
        }

        SalesCatalogRowLotsInnerEditableListViewModel _salesCatalogRowLotsInnerEditableListViewModel;
        public SalesCatalogRowLotsInnerEditableListViewModel SalesCatalogRowLotsInnerEditableListViewModel
        {
            get
            {
                if (_salesCatalogRowLotsInnerEditableListViewModel == null)
                {
                    // The list wraps the entity's own SalesCatalogRowLots collection and shares
                    // this view model's DbContext and Model.
                    _salesCatalogRowLotsInnerEditableListViewModel = new SalesCatalogRowLotsInnerEditableListViewModel(Model.Entity.SalesCatalogRowLots, DbContext, Model);
                }
                return _salesCatalogRowLotsInnerEditableListViewModel;
            }
        }

        public bool CanEditCustomer
        {
            get
            {
                // Reading this creates the lots list if needed; the customer stays editable only
                // while no lots exist.
                return this.SalesCatalogRowLotsInnerEditableListViewModel == null || !this.SalesCatalogRowLotsInnerEditableListViewModel.ModelsList.Any();
            }
        }

        /// <summary>
        /// Maps the entity's DestinationId to the Id of a CustomersDestinations row and back. Each
        /// read and each non-empty write opens its own database context.
        /// </summary>
        public int? CustomerDestinationId
        {
            get
            {
                if (!this.Model.Entity.DestinationId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With no customer set, the getter returns null even when DestinationId
                        // has a value.
                        if (!MathExtensions.IsNullOrZero(this.Model.Entity.CustomerId))
                        {
                            var model = dbContext.CustomersDestinations.Where(x => x.CustomerId == Model.CustomerId && x.DestinationId == Model.Entity.DestinationId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                            if (model != null)
                            {
                                return model.Id;
                            }

                            // Fallback: any live link for this destination, whatever its customer.
                            model = dbContext.CustomersDestinations.Where(x => x.DestinationId == Model.Entity.DestinationId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                            if (model != null)
                            {
                                return model.Id;
                            }

                            return null;
                        }
                    }
                }
                return null;
            }

            set
            {
                if (!value.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if no row has this Id; IsDeleted is not checked when
                        // writing.
                        var model = dbContext.CustomersDestinations.Where(x => x.Id == value).AsNoTracking().First();
                        this.Model.Entity.DestinationId = model.DestinationId;
                    }
                }
                else
                {
                    // A null or 0 value clears the destination.
                    this.Model.Entity.DestinationId = null;
                }
                NotifyPropertyChanged(nameof(CustomerDestinationId));
            }
        }

        #endregion

        #region Constructors
        public SalesCatalogRowAddViewModel(IEditableListViewModel<SalesCatalogRowModel, SalesCatalogRow> editableListViewModel, SalesCatalogRowModel entityModel, ErpDatabaseContainer dbContext)
    : base(editableListViewModel, entityModel)
        {
            DbContext = dbContext;


            // A delta of -1 means both dates start as today; any other value sets expiration that
            // many days ahead, so 30 gives today plus 30 days.
            var expirationDateDelta = AppSettings.GetValue<int>("SalesCatalogs.ExpirationDateDelta");
            if (expirationDateDelta != -1)
            {
                this.Model.Entity.EffectiveDate = DateTime.Today;
                this.Model.Entity.ExpirationDate = DateTime.Today.AddDays(expirationDateDelta);
            }
            else
            {
                this.Model.Entity.EffectiveDate = DateTime.Today;
                this.Model.Entity.ExpirationDate = DateTime.Today;
            }

            if (CustomizedCode.IsDrabeRia())
            {
                // When CustomizedCode.IsDrabeRia() is true, this fixed expiration date replaces
                // whichever date the branches above set.
                this.Model.Entity.ExpirationDate = new DateTime(2099, 12, 31);
            }
        }
        #endregion

        #region Methods
        public override async Task CancelAsync()
        { }

        /// <summary>
        /// Returns true to block the save and false to let it continue. Only the first overlapping
        /// row found is handled on each call.
        /// </summary>
        private async Task<bool> _checkAndOverwriteExistingSalesCatalog()
        {
            // Looks for another live entry with the same customer, currency, product and
            // destination whose date range overlaps the new one, including an existing range
            // lying wholly inside it. When editing, the row itself is excluded by Id.
            var existingSalesCatalogRow = DbContext.SalesCatalogRows
                .Where(x => !(x.IsDeleted) &&
                    x.CustomerId == Model.Entity.CustomerId &&
                    x.CurrencyId == Model.Entity.CurrencyId &&
                    x.ProductId == Model.Entity.ProductId &&
                    x.DestinationId == Model.Entity.DestinationId &&
                    ((Model.Entity.IsNew) || (!Model.Entity.IsNew && x.Id != Model.Entity.Id)) &&
                    (Model.Entity.EffectiveDate <= x.ExpirationDate && Model.Entity.ExpirationDate >= x.EffectiveDate))
                .FirstOrDefault();
            // Both ranges include their end days, so a range that ends on the day the new one
            // starts still counts as overlapping.
            if (existingSalesCatalogRow == null)
            {
                return false;
            }
            // The existing row can only be shortened when it starts before the new one.
            if (Model.Entity.EffectiveDate <= existingSalesCatalogRow.EffectiveDate)
            {
                // An existing row that starts on or after the new start date cannot be cut back
                // without an empty or reversed range, so the save is refused.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return true;
            }

            var dialogSettings = new MetroDialogSettings
            {
                AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                NegativeButtonText = Resources.Default_Actions_No_Button_Text
            };
            // The message shows the existing row's range in dd/MM/yyyy and asks whether to shorten
            // it.
            var result = await DialogManager.ShowMessageAsync(Window,
                Resources.Default_Messages_Warning_Label + "!",
                Resources.Entities_SalesCatalogRow_Validators_AlreadyExistSalesCatalog_Label +
                $"({Resources.Entities_Default_Properties_From_Label} {existingSalesCatalogRow.EffectiveDate:dd/MM/yyyy} " +
                $"{Resources.Entities_Default_Properties_To_Label} {existingSalesCatalogRow.ExpirationDate:dd/MM/yyyy})" + "\n\n" +
                Resources.SalesCatalogRowAdd_UpdateExistingSalesCatalog_Text,
                MessageDialogStyle.AffirmativeAndNegative, dialogSettings);
            // Any answer but Yes, including closing the dialog, blocks the save.
            if (result != MessageDialogResult.Affirmative)
            {
                return true;
            }

            // The existing row now ends the day before the new one starts; for example, an
            // existing day 1 to day 365 row with a new start on day 182 becomes day 1 to day 181.
            existingSalesCatalogRow.ExpirationDate = Model.Entity.EffectiveDate.AddDays(-1);
            // Success needs exactly one written row, meaning the shortened one; any other count is
            // reported as an error and blocks the save.
            if (DbContext.SaveChanges() == 1)
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return false;
            }
            else
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return true;
            }
        }
        public override async Task<bool> SaveAsync()
        {
            // If an overlap was shortened, the user may see two save messages, one from the
            // shortening and one from this save.
            if (await _checkAndOverwriteExistingSalesCatalog())
            {
                return false;
            }

            // Model.Save returns null on failure, which decides between the two messages below.
            var entity = Model.Save(DbContext);
            if (entity != null)
            {
                if (SourceEditableListViewModel != null)
                {
                    // Refiltering the source list lets it show the new or changed row.
                    SourceEditableListViewModel.Filter();
                }

                // Dispatcher.Invoke puts the snackbar message on the window's UI thread.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }
        #endregion
    }
}
