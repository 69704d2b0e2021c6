/*
 * Backs the quote editing window. It loads one quote through QuoteModel on the view model's shared
 * DbContext, eagerly including its rows, customer, currency and payment method. It exposes lookup
 * dictionaries and child view models that are built on first read and then cached for the view to
 * bind. It turns checked quote rows into orders or sales catalog rows. The rows editor and the
 * estimates manager are built over the same quote entity and context, so changes in one show in
 * the other once the row list is refreshed. Saving runs an optional closing-code check first, then
 * saves, exports and refreshes the source list, while each validation tick re-evaluates whether
 * the create commands can run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.QuoteRows;
using ERP.Core.UserControls.Quotes;
using ERP.Core.UserControls.SalesCatalogRowsView;
using ERP.Core.UserControls.SheetsOrders;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Deadlines;
using ERP.Core.ViewModels.Dialogs;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Core.ViewModels.QuoteRows;
using ERP.Core.ViewModels.Quotes;
using ERP.Core.ViewModels.QuotesView;
using ERP.Core.ViewModels.SalesCatalogRowsView;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Services;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edit view model for one Quote; the base class supplies Model, DbContext, Window and the
    /// save/validation hooks that are overridden below.
    /// </summary>
    public class QuoteEditViewModel
        : BaseEditViewModel<QuoteModel, Quote>
    {
        /// <summary>
        /// Backing field for the customer search; it stays null until the getter first runs, and
        /// Dispose resets it to null.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Seeded with the quote's customer id at first read (0 when the quote has none); later
        /// customer changes do not rebuild it, and the setter raises no change notification.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId.GetValueOrDefault(), Window);
                }
                return _customersSearchListViewModel;
            }
            set => _customersSearchListViewModel = value;
        }

        /// <summary>
        /// Backing field for the deadline search; it is built only once and has no setter.
        /// </summary>
        private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;
        /// <summary>
        /// Built on first read from the quote's current DeadlineId and the window as it is at that
        /// moment.
        /// </summary>
        public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                if (_deadlinesDynaSearchListViewModel == null)
                {
                    _deadlinesDynaSearchListViewModel = new DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId, Window);
                }
                return _deadlinesDynaSearchListViewModel;
            }
        }

        #region COMBOBOX
        #region Series
        /// <summary>
        /// Backing field for the series lookup; null means it has not been loaded yet.
        /// </summary>
        private Dictionary<int, string> _seriesComboItems;
        /// <summary>
        /// Filled once per view model from non-deleted series as id to "Code - Description". Series
        /// added or changed later are not seen until a new edit window is opened.
        /// </summary>
        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    // The model is disposed only after ToDictionary has fully read the query, so
                    // the data is loaded before its source is released; a duplicate id would make
                    // ToDictionary throw.
                    using (SeriesModel seriesModel = new SeriesModel())
                    {
                        _seriesComboItems = seriesModel
                       .GetEntities(x => !x.IsDeleted)
                       .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                       .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _seriesComboItems;
            }
        }

        /// <summary>
        /// Visibility comes from a global helper flag, not from whether this dictionary has any
        /// entries.
        /// </summary>
        public bool IsSeriesComboItemsVisible => Domain.Helpers.SeriesHelpers.HasSeries;
        #endregion

        #region User
        /// <summary>
        /// Backing field for the user lookup; null means it has not been loaded yet.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        /// <summary>
        /// Loads non-deleted users with their Role navigation; a null username becomes an empty
        /// string, so every user gets a display text.
        /// </summary>
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (UserModel userModel = new UserModel())
                    {
                        // The filter reads isDeleted with a lower-case i, as the user entity names
                        // it.
                        _userComboItems = userModel
                       .GetEntities(x => !x.isDeleted, new List<string>() { "Role" })
                       .Select(x => new { Key = x.Id, Value = x.Username ?? "" })
                       .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _userComboItems;
            }
        }
        #endregion

        #region CarriageType
        /// <summary>
        /// Backing field for the carriage type lookup, filled on the first read of the property
        /// below.
        /// </summary>
        private Dictionary<int, string> _carriageTypeComboItems;
        /// <summary>
        /// Carriage types, non-deleted only, as id to "Code - Description", loaded once.
        /// </summary>
        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                if (_carriageTypeComboItems == null)
                {
                    using (CarriageTypeModel carriageTypeModel = new CarriageTypeModel())
                    {
                        _carriageTypeComboItems = carriageTypeModel
                       .GetEntities(x => !x.IsDeleted)
                       .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                       .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _carriageTypeComboItems;
            }
        }
        #endregion

        #region TransportType
        /// <summary>
        /// Backing field for the transport type lookup, filled on the first read of the property
        /// below.
        /// </summary>
        private Dictionary<int, string> _transportTypeComboItems;
        /// <summary>
        /// Transport types, non-deleted only, as id to "Code - Description", loaded once.
        /// </summary>
        public Dictionary<int, string> TransportTypeComboItems
        {
            get
            {
                if (_transportTypeComboItems == null)
                {
                    using (TransportTypeModel transportTypeModel = new TransportTypeModel())
                    {
                        _transportTypeComboItems = transportTypeModel
                       .GetEntities(x => !x.IsDeleted)
                       .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                       .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _transportTypeComboItems;
            }
        }
        #endregion

        #region PaymentMethod
        /// <summary>
        /// Backing field for the payment method lookup, filled on the first read of the property
        /// below.
        /// </summary>
        private Dictionary<int, string> _paymentMethodComboItems;
        /// <summary>
        /// Payment methods, non-deleted only, as id to "Code - Description", loaded once.
        /// </summary>
        public Dictionary<int, string> PaymentMethodComboItems
        {
            get
            {
                if (_paymentMethodComboItems == null)
                {
                    using (PaymentMethodModel paymentMethodModel = new PaymentMethodModel())
                    {
                        _paymentMethodComboItems = paymentMethodModel
                       .GetEntities(x => !x.IsDeleted)
                       .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                       .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _paymentMethodComboItems;
            }
        }
        #endregion

        #region ClosingCode
        /// <summary>
        /// Backing field for the closing code lookup, filled on the first read of the property
        /// below.
        /// </summary>
        private Dictionary<int, string> _closingCodeComboItems;
        /// <summary>
        /// Closing codes, non-deleted only, as id to "Code - Description", loaded once.
        /// </summary>
        public Dictionary<int, string> ClosingCodeComboItems
        {
            get
            {
                if (_closingCodeComboItems == null)
                {
                    using (ClosingCodeModel closingCodeModel = new ClosingCodeModel())
                    {
                        _closingCodeComboItems = closingCodeModel
                       .GetEntities(x => !x.IsDeleted)
                       .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                       .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _closingCodeComboItems;
            }
        }
        #endregion

        #region ActiveIdComboItems
        /// <summary>
        /// Backing field for the status items taken from the generic combo box table.
        /// </summary>
        private Dictionary<int, string> _activeIdComboItems;
        /// <summary>
        /// Takes the generic combo box items whose parent combo box is described as "QuoteStatus".
        /// The ComboBox navigation is included because the filter reads it, and each label is
        /// resolved from the application resources by the item's resource key.
        /// </summary>
        public Dictionary<int, string> ActiveIdComboItems
        {
            get
            {
                if (_activeIdComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _activeIdComboItems = comboBoxItemModel
                       .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "QuoteStatus", new List<string> { "ComboBox" })
                       .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                       .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _activeIdComboItems;
            }
        }
        #endregion

        #region Currency
        /// <summary>
        /// Backing field for the currency lookup, filled on the first read of the property below.
        /// </summary>
        private Dictionary<int, string> _currencyComboItems;
        /// <summary>
        /// Currencies, non-deleted only, as id to "Code - Description", loaded once.
        /// </summary>
        public Dictionary<int, string> CurrencyComboItems
        {
            get
            {
                if (_currencyComboItems == null)
                {
                    using (CurrencyModel currencyModel = new CurrencyModel())
                    {
                        _currencyComboItems = currencyModel
                       .GetEntities(x => !x.IsDeleted)
                       .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                       .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _currencyComboItems;
            }
        }
        #endregion

        #region VatComboItems
        /// <summary>
        /// Backing field for the VAT lookup, filled on the first read of the property below.
        /// </summary>
        private Dictionary<int, string> _vatComboItems;
        /// <summary>
        /// VAT codes, non-deleted only, as id to "Code - Description", loaded once.
        /// </summary>
        public Dictionary<int, string> VatComboItems
        {
            get
            {
                if (_vatComboItems == null)
                {
                    using (VatModel vatModel = new VatModel())
                    {
                        _vatComboItems = vatModel
                       .GetEntities(x => !x.IsDeleted)
                       .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                       .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _vatComboItems;
            }
        }
        #endregion

        #region QuoteStatusComboItems
        /// <summary>
        /// Backing field for the quote status lookup, which comes from its own table rather than
        /// the generic combo box items.
        /// </summary>
        private Dictionary<int, string> _quoteStatusComboItems;
        /// <summary>
        /// Unlike the other lookups, the statuses are sorted by Sequence before they go into the
        /// dictionary, so entries are inserted in that order.
        /// </summary>
        public Dictionary<int, string> QuoteStatusComboItems
        {
            get
            {
                if (_quoteStatusComboItems == null)
                {
                    using (QuoteStatusModel quoteStatusModel = new QuoteStatusModel())
                    {
                        _quoteStatusComboItems = quoteStatusModel
                       .GetEntities(x => !x.IsDeleted)
                       .OrderBy(x => x.Sequence)
                       .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                       .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _quoteStatusComboItems;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Built once; its CanExecute is re-queried on each validation tick rather than on property
        /// changes.
        /// </summary>
        private DelegateCommand _createOrderCommand;
        public DelegateCommand CreateOrderCommand
        {
            get
            {
                if (_createOrderCommand == null)
                {
                    // The command parameter is ignored; the action works on whichever rows are
                    // checked in the rows editor.
                    _createOrderCommand = new DelegateCommand(param => CreateOrder(), param => CanCreateOrder());
                }
                return _createOrderCommand;
            }
        }

        /// <summary>
        /// Built once, like the order command, and also re-queried on each validation tick.
        /// </summary>
        private DelegateCommand _createSalesCatalogsCommand;
        public DelegateCommand CreateSalesCatalogsCommand
        {
            get
            {
                if (_createSalesCatalogsCommand == null)
                {
                    _createSalesCatalogsCommand = new DelegateCommand(param => CreateSalesCatalogs(), param => CanCreateSalesCatalogs());
                }
                return _createSalesCatalogsCommand;
            }
        }

        #region QuoteEstimatesManagerViewModel

        /// <summary>
        /// Backing field for the estimates manager; it is created on first read and released in
        /// Dispose.
        /// </summary>
        private QuoteEstimatesManagerViewModel _quoteEstimatesManagerViewModel;
        public QuoteEstimatesManagerViewModel QuoteEstimatesManagerViewModel
        {
            get
            {
                if (_quoteEstimatesManagerViewModel == null)
                {
                    // Reading this property also forces the rows editor to be created, because its
                    // AddCommand and its refresh callback are captured here.
                    _quoteEstimatesManagerViewModel = new QuoteEstimatesManagerViewModel(
                        Model,
                        DbContext,
                        onCloseEstimatesViewEditorAction: () =>
                            {
                                // When the estimates editor closes, the rows list is announced as
                                // changed and the cached row item view models are dropped, so rows
                                // added or changed through estimates are read again.
                                QuoteRowsInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
                                QuoteRowsInnerEditableListViewModel.QuoteRowCollectionItemsViewModel = null;
                            },
                        addCommand: QuoteRowsInnerEditableListViewModel.AddCommand
                    );
                }
                return _quoteEstimatesManagerViewModel;
            }
        }
        #endregion

        /// <summary>
        /// Backing field for the rows editor; the setter and Dispose can replace or clear it.
        /// </summary>
        private QuoteRowsInnerEditableListViewModel _quoteRowsInnerEditableListViewModel;
        public QuoteRowsInnerEditableListViewModel QuoteRowsInnerEditableListViewModel
        {
            get
            {
                if (_quoteRowsInnerEditableListViewModel == null)
                {
                    // Edits the entity's own QuoteRows collection on the shared DbContext, so row
                    // edits are saved by Model.Save; no customer risk refresh is passed in.
                    _quoteRowsInnerEditableListViewModel = new QuoteRowsInnerEditableListViewModel(
                        Model.Entity.QuoteRows,
                        Model.Entity,
                        DbContext,
                        refreshCustomerRisk: null);
                    // Set once at creation; a view model assigned through the setter keeps its own
                    // mode.
                    _quoteRowsInnerEditableListViewModel.IsEditMode = true;
                }
                return _quoteRowsInnerEditableListViewModel;
            }
            set
            {
                _quoteRowsInnerEditableListViewModel = value;
                NotifyPropertyChanged(nameof(QuoteRowsInnerEditableListViewModel));
            }
        }

        /// <summary>
        /// Setting the currency clears the rows editor's cached item view models and raises change
        /// for them, so row bindings read them again after the change.
        /// </summary>
        public int CurrencyId
        {
            get => Model.CurrencyId;
            set
            {
                Model.CurrencyId = value;
                QuoteRowsInnerEditableListViewModel.QuoteRowCollectionItemsViewModel = null;
                QuoteRowsInnerEditableListViewModel.NotifyPropertyChanged("QuoteRowCollectionItemsViewModel");
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// A null customer is stored as 0. The estimates list is reloaded for the new customer, and
        /// CurrencyId is re-announced so the view reads Model.CurrencyId again after the customer
        /// change.
        /// </summary>
        public int? CustomerId
        {
            get => Model.CustomerId;
            set
            {
                Model.CustomerId = value.GetValueOrDefault();
                NotifyPropertyChanged();
                QuoteEstimatesManagerViewModel.ReloadList();
                NotifyPropertyChanged("CurrencyId");
            }
        }

        /// <summary>
        /// Writes straight to the entity and raises QuoteStatusColor too, because that color is
        /// derived from this id.
        /// </summary>
        public int QuoteStatusId
        {
            get => Model.Entity.QuoteStatusId;
            set
            {
                Model.Entity.QuoteStatusId = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(QuoteStatusColor));
            }
        }

        /// <summary>
        /// Queried from the context on every read; when no status matches, or the status has no
        /// color, it falls back to opaque black in ARGB hex.
        /// </summary>
        public string QuoteStatusColor
        {
            get => DbContext.QuoteStatuses.FirstOrDefault(x => x.Id == QuoteStatusId)?.Color ?? "#FF000000";
        }

        #region CONSTRUCTORS
        /// <summary>
        /// The base receives the quote id. A source list that is not a QuotesEditableListViewModel
        /// leaves SourceEditableListViewModel null, which later turns off the list refresh after
        /// save.
        /// </summary>
        public QuoteEditViewModel(IEditableListViewModel<QuoteModel, Quote> editableListViewModel, int quoteId, List<QuoteRow> quoteRows = null) : base(editableListViewModel, quoteId, null)
        {
            IsExportEnabled = true;
            SourceEditableListViewModel = editableListViewModel as QuotesEditableListViewModel;
            // The include paths eagerly load row charges, product material, estimates and the
            // customer's location chain that the rows and the export read.
            Model = new QuoteModel(quoteId, DbContext, new List<string> {
                "QuoteRows.Charges",
                "QuoteRows.Product.ProductGroup.Material",
                "QuoteRows.Estimate",
                "Customer.City.Province.Region.Country",
                "Currency",
                "PaymentMethod"
            });

            // Optional extra rows are appended after the highest non-deleted row number. For
            // example, live rows 1, 2 and 5 give 6 and 7 to two new rows, and a quote with no live
            // rows starts them at 1 through DefaultIfEmpty(0).
            if (quoteRows != null)
            {
                int count = (Model.Entity.QuoteRows.Where(x => !x.IsDeleted).Select(x => x.RowNumber).DefaultIfEmpty(0).Max()) + 1;
                foreach (QuoteRow quoteRow in quoteRows)
                {
                    quoteRow.RowNumber = count;
                    count++;
                    Model.Entity.QuoteRows.Add(quoteRow);
                }
            }

            // Runs after the extra rows are added, so the initialized view model already sees
            // them.
            InitializeViewModel();

            // Fire-and-forget on the thread pool: after a one-second delay it sends the alerts for
            // each row's notes, tagged for the quote row window area. The constructor does not
            // wait for it.
            Task.Run(async () =>
            {
                await Task.Delay(1000);
                foreach (QuoteRowCollectionItemViewModel rowViewModel in QuoteRowsInnerEditableListViewModel.QuoteRowCollectionItemsViewModel)
                {
                    NotificationAlertManager.SendMany(rowViewModel.Model.Notes.Select(x => x.Id).ToList(), rowViewModel.Model.EntityName, "QuoteRow", "WindowArea");
                }
            });
        }
        #endregion

        #region AFTER LOADED
        /// <summary>
        /// Hands the loaded window to the estimates manager, which is constructed without one.
        /// </summary>
        public override void OnAfterWindowLoaded()
        {
            base.OnAfterWindowLoaded();
            QuoteEstimatesManagerViewModel.Window = Window;
        }
        #endregion

        #region TIMER
        /// <summary>
        /// Called on each validation timer tick. It makes bound buttons re-query CanCreateOrder,
        /// CanCreateSalesCatalogs and the estimates bulk builder before the base validation runs.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            CreateOrderCommand.RaiseCanExecuteChanged();
            CreateSalesCatalogsCommand.RaiseCanExecuteChanged();
            if (Model != null && QuoteEstimatesManagerViewModel != null)
            {
                QuoteEstimatesManagerViewModel.OpenQuoteRowBulkBuilderCommand.RaiseCanExecuteChanged();
            }
            return base.OnValidationTickElapsed();
        }
        #endregion

        #region SAVE
        /// <summary>
        /// Order matters here: the closing-code gate can stop the save, the model is saved before
        /// the export reads the quote, and the source list is filtered only after a successful
        /// save.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            if (!await _checkClosingStatus())
            {
                return false;
            }

            // A null result is treated as a failed save and only shows the error snackbar.
            Quote modifiedQuote = Model.Save(DbContext);
            if (modifiedQuote != null)
            {
                // Export runs on every successful save, before the list refresh and the
                // confirmation message.
                await Export();
                if (SourceEditableListViewModel != null)
                {
                    // The row items are cleared and re-announced so the rows editor rebuilds them
                    // from the saved entities.
                    QuoteRowsInnerEditableListViewModel.QuoteRowCollectionItemsViewModel = null;
                    QuoteRowsInnerEditableListViewModel.NotifyPropertyChanged("QuoteRowCollectionItemsViewModel");
                    SourceEditableListViewModel.Filter();
                }

                // The snackbar messages are marshalled through the window's dispatcher.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return false;
        }

        #endregion SAVE

        /// <summary>
        /// True only when at least one row is checked, every checked row can convert, and either
        /// all checked rows share the first row's BOM type or none has a BOM. For example, X and X
        /// give true, X and no BOM give false, and no BOM twice gives true.
        /// </summary>
        private bool CanCreateOrder()
        {
            List<QuoteRowCollectionItemViewModel> _selectedRows = QuoteRowsInnerEditableListViewModel.QuoteRowCollectionItemsViewModel.Where(x => x.IsChecked).ToList();

            if (_selectedRows.Any())
            {
                if (_selectedRows.All(x => x.CanConvertToOrder))
                {
                    QuoteRowModel firstQuoteRow = _selectedRows.First().Model;

                    // When the first row has no BOM, the null check fails before its BomModel is
                    // dereferenced, so the result falls through to the all-null test.
                    if(!_selectedRows.All(x => x.Model.BomModel != null && x.Model.BomModel.Entity.Type == firstQuoteRow.BomModel.Entity.Type))
                    {
                        return _selectedRows.All(x => x.Model.BomModel == null);
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Creates orders from the checked rows, does the heavy work off the UI thread, then opens
        /// one add window per created order.
        /// </summary>
        private async void CreateOrder()
        {
            // Stops early when the order-rows list says no order can be added.
            if (!OrderRowsViewListViewModel.CheckCanAdd())
            {
                return;
            }

            // The quote is saved before conversion so the orders start from stored rows.
            Model.Save(DbContext);

            // Passed to every conversion; it is set to true only when the user agrees in the
            // charges prompt.
            bool allCharges = false;

            // Snapshot of the checked rows' models, taken on the UI thread before the background
            // work starts.
            List<QuoteRowModel> quoteRowModels = QuoteRowsInnerEditableListViewModel.QuoteRowCollectionItemsViewModel.Where(x => x.IsChecked).Select(x => x.Model).ToList();

            // Check if source quote has available charges
            if (quoteRowModels.Any(x => x.Entity.Charges.Any(y => !y.IsDeleted)) &&
                Model.Entity.QuoteRows.Where(x => !x.IsDeleted).Any(x => quoteRowModels.Select(y => y.Entity.ProductId).Contains(x.ProductId) && !quoteRowModels.Select(y => y.Entity).Contains(x) && x.Charges.Any(y => !y.IsDeleted)))
            {
                // The prompt appears only when a selected row has live charges and an unselected
                // live row of the same product also has live charges.
                MetroDialogSettings metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };

                MessageDialogResult messageDialogResult = await Window.ShowMessageAsync(Core.Properties.Resources.Entities_QuoteRows_Properties_ChargesAvailable_Label, "", MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
                if (messageDialogResult == MessageDialogResult.Affirmative)
                {
                    allCharges = true;
                }
            }

            // The indeterminate progress dialog stays open until the background task returns.
            ProgressDialogController controller = await Window.ShowProgressAsync("", "");

            controller.SetIndeterminate();

            List<OrderModel> orders = await Task.Run(() =>
            {
                List<OrderModel> createdOrders = new List<OrderModel>();
                // A separate context on the selected connection string, used when parsing
                // multi-BOM orders inside the task.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Rows whose BOM is not a multi-BOM are merged into a single order; each
                    // multi-BOM row gets its own order through the multi-BOM path.
                    List<QuoteRowModel> rows = quoteRowModels.Where(x => x.GetBomType(DbContext, x.Entity.ProductId) != ERP.Domain.ComboBoxItems.BomTypes.MultiBom).ToList();

                    if (rows.Any())
                    {
                        // All non-multi-BOM rows together produce one order model.
                        OrderModel orderModel = QuoteRowModel.ConvertToOrder(rows, allCharges);

                        createdOrders.Add(orderModel);
                    }

                    foreach (QuoteRowModel quoteRowModel in quoteRowModels.Where(x => x.GetBomType(DbContext, x.Entity.ProductId) == ERP.Domain.ComboBoxItems.BomTypes.MultiBom).ToList())
                    {
                        // One order per multi-BOM row; the created order reaches createdOrders
                        // only through CustomCallback, so a row whose creation never calls back
                        // adds nothing to the list.
                        using (CasesOrderFromMultiBomViewModel casesOrderFromMultiBomViewModel = new CasesOrderFromMultiBomViewModel(null, DbContext))
                        {
                            // Customer, multi-BOM, quantity and destination come from the quote
                            // and the row; a destination of null or 0 is sent as null.
                            casesOrderFromMultiBomViewModel.CustomerId = Model.CustomerId;
                            casesOrderFromMultiBomViewModel.MultiBomId = quoteRowModel.MultiBomId;
                            casesOrderFromMultiBomViewModel.Quantity = quoteRowModel.Quantity;
                            casesOrderFromMultiBomViewModel.DestinationId = quoteRowModel.Entity.DestinationId.IsNullOrZero() ? (int?)null : quoteRowModel.Entity.DestinationId;

                            // The callback turns the created order into an OrderModel linked to
                            // this quote and row, applying the same charges choice.
                            casesOrderFromMultiBomViewModel.CustomCallback = order =>
                            {
                                createdOrders.Add(QuoteRowModel.ParseMultiBomOrder(dbContext, order, Model.Entity, quoteRowModel.Entity, allCharges));
                            };

                            casesOrderFromMultiBomViewModel.CreateOrder();
                        }
                    }
                }


                return createdOrders;
            });


            // Closed before any order window opens, so the progress dialog does not overlap them.
            await controller.CloseAsync();

            foreach (OrderModel model in orders)
            {
                // Sheets orders get an empty document number and are added and saved in the new
                // window's own context before that window opens; closing the order window also
                // closes this quote window.
                if (model.Entity.TypeId == OrderModel.SheetsOrderId)
                {
                    model.Entity.DocumentNumber = model.EmptyDocumentNumber;
                    // The sheets order window wraps the entity in a DynaSheetsOrderModel.
                    DynaWindow dynaWindow = new AddWindow(new DynaSheetsOrderAdd(null, new DynaSheetsOrderModel(model.Entity)), false);

                    (dynaWindow.DataContext as BaseViewModel).DbContext.Orders.Add(model.Entity);
                    (dynaWindow.DataContext as BaseViewModel).DbContext.SaveChanges();

                    dynaWindow.WindowState = WindowState.Maximized;
                    dynaWindow.SizeToContent = SizeToContent.Manual;

                    // The order-rows closing handler is passed along for sheets orders only.
                    WindowsManager.OpenWindow(dynaWindow, "Orders.OrderAdd.Title.Label", () => Window.Close(), OrderRowsViewListViewModel.onClosing);
                }
                else
                {
                    // Other order types open the cases order editor directly on the returned
                    // model; closing it also closes this quote window.
                    DynaWindow dynaWindow = new AddWindow(new CasesOrderAdd(null, model), false) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
                    WindowsManager.OpenWindow(dynaWindow, "Orders.OrderAdd.Title.Label", () => Window.Close());
                }
            }
        }

        /// <summary>
        /// Any checked row is enough; no conversion or BOM rules apply here.
        /// </summary>
        private bool CanCreateSalesCatalogs()
        {
            return QuoteRowsInnerEditableListViewModel.QuoteRowCollectionItemsViewModel.Any(x => x.IsChecked);
        }

        /// <summary>
        /// Makes sales catalog rows from the checked quote rows, one per product, after a
        /// confirmation and an expiration date prompt.
        /// </summary>
        private async void CreateSalesCatalogs()
        {
            // Stops early when the sales catalog list says no row can be added.
            if (!SalesCatalogRowsViewListViewModel.CheckCanAdd())
            {
                return;
            }

            MetroDialogSettings metroDialogSettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = Core.Properties.Resources.Default_Actions_Yes_Button_Text,
                NegativeButtonText = Core.Properties.Resources.Default_Actions_No_Button_Text
            };

            MessageDialogResult messageDialogResult = await Window.ShowMessageAsync(
                Core.Properties.Resources.Default_Messages_Warning_Label,
                App.Resources.GetByKey("Entities.Quotes.Properties.ShouldCreateSalesCatalogRowsMessage.Label"),
                MessageDialogStyle.AffirmativeAndNegative,
                metroDialogSettings);

            if (messageDialogResult == MessageDialogResult.Affirmative)
            {
                // Grouped by product id, so checked rows for products 10, 10 and 12 form two
                // groups and two catalog rows.
                IEnumerable<IGrouping<int, QuoteRowCollectionItemViewModel>> groupedQuoteRowCollectionItemsViewModels =
                    QuoteRowsInnerEditableListViewModel.QuoteRowCollectionItemsViewModel
                    .Where(x => x.IsChecked)
                    .GroupBy(x => x.Model.Entity.ProductId);

                DateTime? expirationDate = await DialogsManager.PromptSelectDateWithMessage(
                    string.Join(" ", new string[] {
                        App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.ExpirationDate.Label"),
                        App.Resources.GetByKey("Entities.SalesCatalogRowLot.Properties.SalesCatalogRow.Label")
                    }),
                    false);

                // A null date means the prompt was cancelled, and nothing is created.
                if (expirationDate == null)
                {
                    return;
                }

                foreach (IGrouping<int, QuoteRowCollectionItemViewModel> quoteRowCollectionItemsViewModels in groupedQuoteRowCollectionItemsViewModels.ToList())
                {
                    // Each catalog row is valid from today until the chosen date, in the quote's
                    // currency, and gets the group's first quote row entity as its reference row.
                    SalesCatalogRowModel.CreateSalesCatalogRowFromQuotes(
                        quoteRowCollectionItemsViewModels.ToList(),
                        Window,
                        CurrencyId,
                        DateTime.Today,
                        expirationDate.Value,
                        quoteRowCollectionItemsViewModels.First().Model.Entity
                    );
                }
            }
        }

        /// <summary>
        /// Duplication is always allowed for a quote.
        /// </summary>
        public override bool CanDuplicate()
        {
            return true;
        }

        /// <summary>
        /// The model argument is not read; the duplicate is made from this view model's own Model.
        /// </summary>
        public override async void DuplicateCommandAction(QuoteModel model)
        {
            DuplicateResultType duplicateResult = await DialogsManager.PromptDuplicateOrReviewDialog(Window);

            // Abort ends the action and leaves the current window open.
            if (duplicateResult == DuplicateResultType.Abort)
            {
                return;
            }

            // The customer id is copied with .Value, so the source quote must have a customer.
            QuoteModel tempModel = new QuoteModel(Model.Duplicate(Model.Entity.Id, DbContext));
            tempModel.CustomerId = Model.Entity.CustomerId.Value;

            // Review keeps the document number and raises the revision by one, for example
            // revision 2 becomes 3; a plain duplicate keeps whatever Duplicate produced.
            if (duplicateResult == DuplicateResultType.Review)
            {
                tempModel.Entity.DocumentNumber = Model.Entity.DocumentNumber;
                tempModel.Entity.RevisionNumber = Model.Entity.RevisionNumber + 1;
            }

            DynaWindow window = new AddWindow(new QuoteAdd(SourceEditableListViewModel as QuotesEditableListViewModel, tempModel), false) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };

            // This editor closes before the add window for the copy opens.
            Window.Close();

            WindowsManager.OpenWindow(window, "Quotes.QuoteAdd.Title.Label");
        }

        /// <summary>
        /// Returns false only when the check is switched on, a status code is configured, the
        /// quote's current status has that code, some rows lack a closing code, and after the
        /// selector dialog closes not every such row has a non-zero closing code.
        /// </summary>
        private async Task<bool> _checkClosingStatus()
        {
            // Switched off by application setting, in which case the save goes ahead.
            if (!AppSettings.GetValue<bool>("Quotes.ShouldCheckQuoteRowsClosingCodesOnSave"))
            {
                return true;
            }

            // An empty or blank code turns the check off as well.
            string quoteStatusCode = AppSettings.GetValue<string>("Quotes.QuoteStatusCodeToTriggerClosingStatusChecks");

            if (string.IsNullOrWhiteSpace(quoteStatusCode))
            {
                return true;
            }

            // Only rows still without a closing code are checked and shown in the selector.
            List<QuoteRowCollectionItemViewModel> rows = QuoteRowsInnerEditableListViewModel.QuoteRowCollectionItemsViewModel
                .Where(x => x.Model.Entity.ClosingCodeId == null).ToList();

            if (!rows.Any())
            {
                return true;
            }

            // The status is read by the id currently on the model, so a status chosen but not yet
            // saved is the one compared; an id that matches no status is not the trigger status.
            QuoteStatus quoteStatus = await DbContext.QuoteStatuses.Where(x => x.Id == QuoteStatusId).FirstOrDefaultAsync();

            if (quoteStatus?.Code != quoteStatusCode)
            {
                return true;
            }

            // The selector edits exactly the rows collected above, so the final check reads their
            // new values.
            Child child = new Child(new QuoteRowsClosingCodeSelector(rows));
            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            child.SetStaticDimensions(1000, 600);

            // The closing handler below keeps the dialog open until every listed row has a closing
            // code.
            WindowsManager.OpenWindowDialog(child, Window, Core.Properties.Resources.Quotes_SetClosingCode_Text, null, _onQuoteRowsClosingCodeSelectionClosing);

            // Both null and 0 count as missing.
            return rows.All(x => x.ClosingCodeId != null && x.ClosingCodeId != 0);
        }

        /// <summary>
        /// Window closing handler for the selector: it refuses to close while any listed row still
        /// has no closing code.
        /// </summary>
        private async void _onQuoteRowsClosingCodeSelectionClosing(object sender, CancelEventArgs e)
        {
            Child child = sender as Child;
            QuoteRowsClosingCodeSelectorViewModel viewModel = child.DataContext as QuoteRowsClosingCodeSelectorViewModel;

            // Cancel is set first, so the window stays open while the warning is awaited.
            e.Cancel = true;

            if (viewModel.QuoteRows.Any(x => x.Model.Entity.ClosingCodeId == null))
            {
                string message = $"{Core.Properties.Resources.Quotes_Dialogs_RowsWithoutClosingCode_Text} \n";
                foreach (QuoteRowCollectionItemViewModel itemViewModel in viewModel.QuoteRows.Where(x => x.Model.Entity.ClosingCodeId == null))
                {
                    // Each missing row is listed as a two-digit row number, product code and first
                    // description, for example "03) CODE - text".
                    message += $"{itemViewModel.Model.Entity.RowNumber.ToString("00")}) {itemViewModel.Model.Product.Code} - {itemViewModel.Model.Entity.Description1} \n";
                }

                await DialogsManager.PromptYesNoDialog(child, Core.Properties.Resources.Default_Messages_Warning_Label, $"{Core.Properties.Resources.Quotes_Dialogs_SomeRowsHasNotSetClosingCode_Text} \n {message}");

                return;
            }

            // No await comes before this assignment on this path, so it takes effect before the
            // closing event returns.
            e.Cancel = false;
        }

        /// <summary>
        /// Export sends the saved quote by email through the quotes list helper, with the
        /// print-quality flag defaulting to false when unset.
        /// </summary>
        public override async Task Export()
        {
            await QuotesViewListViewModel._sendEmail(Model.Entity.Id, Window, Model.ShouldPrintQuality.GetValueOrDefault());
        }

        #region IDISPOSABLE
        /// <summary>
        /// Guards against disposing the child view models twice.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// The base is disposed first, then each child is disposed once and its field cleared.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Reading the properties here creates any child that was never built before
                    // disposing it.
                    CustomersSearchListViewModel.Dispose();
                    _customersSearchListViewModel = null;

                    QuoteRowsInnerEditableListViewModel.Dispose();
                    _quoteRowsInnerEditableListViewModel = null;

                    QuoteEstimatesManagerViewModel.Dispose();
                    _quoteEstimatesManagerViewModel = null;
                }

                disposedValue = true;
            }
        }

        #endregion IDISPOSABLE
    }
}
