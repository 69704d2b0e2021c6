/*
 * Registers a light inbound product transaction for a set of pending purchase order rows, which
 * are passed in with a shared database context. The lazily built InboundProductTransactionModel
 * holds the header, and the date, type and combo properties read and write its Entity; each combo
 * list is loaded once through its own model context. A validation tick re-evaluates
 * CanCreateMovement, so the create command is enabled only when a type is chosen, the header
 * validates and every row needing a system status has one. CreateMovement saves the header, then
 * for each row adds a transaction row, moves the product, tool and stereo definition to the row's
 * location and saves, before closing the window and opening the saved transaction for editing.
 */
using ERP.Core.Components;
using ERP.Core.Components.ProductsValues;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using static ERP.Core.ViewModels.StereoDefinitionsAndToolsManagementViewModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Light Inbound Movement Registration View Model
    /// </summary>
    public class StereoDefinitionsAndToolsManagementLightInboundAddViewModel : BaseViewModel
    {
        #region Delegates
        /// <summary>
        /// Create movement command
        /// </summary>
        /// <example>
        /// CreateMovementCommand = new DelegateCommand(
        ///    param => CreateMovement(),
        ///    param => CanCreateMovement()
        ///    );
        /// </example>
        public DelegateCommand CreateMovementCommand
        {
            get
            {
                // Built on first read and reused afterwards; its CanExecute calls
                // CanCreateMovement, which OnValidationTickElapsed re-queries on every tick.
                return _createMovementCommand ?? (_createMovementCommand = new DelegateCommand(
                    param => CreateMovement(),
                    param => CanCreateMovement()
                    ));
            }
        }

        #endregion

        #region Actions
        /// <summary>
        /// Open additional fields
        /// </summary>
        /// <example>
        /// AdditionalFieldsCommand = new DelegateCommand(
        ///    param => OpenAdditionalFields(param as int?));
        /// </example>
        public DelegateCommand AdditionalFieldsCommand
        {
            get
            {
                // The parameter is cast with as, so a null or anything other than an int reaches
                // OpenAdditionalFields as null and the call returns at once.
                return _additionalFieldsCommand ?? (_additionalFieldsCommand = new DelegateCommand(
                    param => OpenAdditionalFields(param as int?)));
            }
        }

        #endregion

        /// <summary>
        /// Pending purchase orders
        /// </summary>
        public ObservableCollection<PendantPurchaseOrderRow> PurchaseOrderRows
        {
            get
            {
                // Never returns null: a missing collection is replaced with an empty one, so
                // callers such as CanCreateMovement and TransactionTypeId can enumerate it without
                // a null check.
                return _purchaseOrderRows ?? (_purchaseOrderRows = new ObservableCollection<PendantPurchaseOrderRow>());
            }
            set
            {
                _purchaseOrderRows = value;
                // Replacing the collection raises a change only for this property;
                // PriceDecimalsNumber, derived from the first row, stays cached.
                NotifyPropertyChanged(nameof(PurchaseOrderRows));
            }
        }

        #region Dynas
        /// <summary>
        /// Дина - Продуктово движение
        /// </summary>
        public DynaInboundProductTransactionModel InboundProductTransactionModel
        {
            get
            {
                // The header model is created on first access, so every property that goes through
                // InboundProductTransactionModel works on the same instance until the setter
                // replaces it.
                if (_inboundProductTransactionModel == null)
                {
                    // The new transaction starts in the state taken from
                    // DynaOutboundProductTransactionModel.PrintedStateId.
                    _inboundProductTransactionModel = new DynaInboundProductTransactionModel(new ProductTransaction()
                    {
                        StateId = DynaOutboundProductTransactionModel.PrintedStateId
                    });

                    // LightInboundDepositId is seeded from the entity's DepositId only here, at
                    // creation; a model assigned through the setter is used as given.
                    _inboundProductTransactionModel.LightInboundDepositId = _inboundProductTransactionModel.Entity.DepositId;
                }

                return _inboundProductTransactionModel;
            }
            set
            {
                // The setter stores the model as is and raises a change only for this property;
                // the date and type properties that read its Entity are not re-notified.
                _inboundProductTransactionModel = value;
                NotifyPropertyChanged(nameof(InboundProductTransactionModel));
            }
        }

        #region Combo Items
        /// <summary>
        /// Transaction types combo items
        /// </summary>
        /// <example>
        /// TransactionTypesComboItems = new Dictionary
        ///  TransactionTypesComboItems;
        /// </example>
        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                // Loaded on first read and cached for the view model's lifetime, so records added
                // later do not appear until a new view model is built.
                if (_transactionTypesComboItems == null)
                {
                    using (TransactionTypeModel context = new TransactionTypeModel())
                    {
                        // Only non-deleted transaction types with the inbound treatment and the
                        // supplier account type are offered; keys are ids, and each label reads
                        // "Code - Description".
                        _transactionTypesComboItems =
                         context.GetEntities(
                             x => !x.IsDeleted
                             && x.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId
                             && x.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId)
                         .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                         .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _transactionTypesComboItems;
            }
        }

        /// <summary>
        /// Deposits combo items
        /// </summary>
        /// <example>
        /// DepositsComboItems = new Dictionary
        ///  DepositsComboItems;
        /// </example>
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    // Same lazy, cached pattern as TransactionTypesComboItems, with no filter
                    // beyond excluding deleted deposits.
                    using (DepositModel context = new DepositModel())
                    {
                        _depositsComboItems =
                         context.GetEntities(
                             x => !x.IsDeleted)
                         .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                         .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _depositsComboItems;
            }
        }

        /// <summary>
        /// Deposit locations combo items
        /// </summary>
        /// <example>
        /// DepositLocationsComboItems = new Dictionary
        ///  DepositLocationsComboItems;
        /// </example>
        public Dictionary<int, string> DepositLocationsComboItems
        {
            get
            {
                if (_depositLocationsComboItems == null)
                {
                    // All non-deleted locations are loaded, not only those of a chosen deposit.
                    using (DepositLocationModel context = new DepositLocationModel())
                    {
                        _depositLocationsComboItems =
                         context.GetEntities(
                             x => !x.IsDeleted)
                         .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                         .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _depositLocationsComboItems;
            }
        }

        /// <summary>
        /// System status combo items
        /// </summary>
        /// <example>
        /// SystemStatusComboItems = new Dictionary
        ///  SystemStatusComboItems;
        /// </example>
        public Dictionary<int, string> SystemStatusComboItems
        {
            get
            {
                if (_systemStatusComboItems == null)
                {
                    // These ids are the values a row's SystemStatusId takes; CanCreateMovement
                    // treats 0 as not chosen.
                    using (SystemStatusModel context = new SystemStatusModel())
                    {
                        _systemStatusComboItems =
                         context.GetEntities(
                             x => !x.IsDeleted)
                         .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                         .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _systemStatusComboItems;
            }
        }

        /// <summary>
        /// Cost centers combo items
        /// </summary>
        /// <example>
        /// CostCentersComboItems = new Dictionary
        ///  CostCentersComboItems;
        /// </example>
        public Dictionary<int, string> CostCentersComboItems
        {
            get
            {
                if (_costCentersComboItems == null)
                {
                    // Cached once like the other combos; CreateMovement copies each row's
                    // CostCenterId to its transaction row.
                    using (CostCenterModel context = new CostCenterModel())
                    {
                        _costCentersComboItems =
                         context.GetEntities(
                             x => !x.IsDeleted)
                         .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                         .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _costCentersComboItems;
            }
        }
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Seleziona un tipo di movimento da utilizzare
        /// </summary>
        /// <example>
        /// TransactionTypeId = InboundProductTransactionModel.Entity.TransactionTypeId
        /// </example>
        public int TransactionTypeId
        {
            get
            {
                // No backing field is used: the value lives on the header entity, so it follows a
                // replaced InboundProductTransactionModel.
                return InboundProductTransactionModel.Entity.TransactionTypeId;
            }
            set
            {
                // RefreshTransactionTypeModel runs after the entity already holds the new id.
                InboundProductTransactionModel.Entity.TransactionTypeId = value;
                InboundProductTransactionModel.RefreshTransactionTypeModel();

                // When a real type is chosen, the supplier is taken from the first row's
                // SupplierId, and with no rows FirstOrDefault gives the default value. Setting the
                // type to 0 leaves the supplier unchanged.
                if (!MathExtensions.IsNullOrZero(InboundProductTransactionModel.Entity.TransactionTypeId))
                {
                    InboundProductTransactionModel.SupplierId = PurchaseOrderRows.Select(x => x.SupplierId).FirstOrDefault();
                }

                NotifyPropertyChanged(nameof(TransactionTypeId));
            }
        }

        /// <summary>
        /// Data documento
        /// </summary>
        /// <example>
        /// DocumentDate = InboundProductTransactionModel.Entity.DocumentDate
        /// </example>
        public DateTime DocumentDate
        {
            get
            {
                return InboundProductTransactionModel.Entity.DocumentDate;
            }
            set
            {
                // A document date later than DocumentMaxDate (the issue date, or today when none
                // is set) is dropped without error. For example, with the issue date on day D,
                // choosing day D+1 keeps the old value.
                if (value <= DocumentMaxDate)
                {
                    InboundProductTransactionModel.Entity.DocumentDate = value;
                }

                // Notifications are raised even when the value was rejected, so the bound control
                // reads back the stored date, and the dependent limits DocumentMaxDate and
                // IssueMinDate are refreshed.
                NotifyPropertyChanged(nameof(DocumentDate));
                NotifyPropertyChanged(nameof(DocumentMaxDate));
                NotifyPropertyChanged(nameof(IssueMinDate));
            }
        }

        /// <summary>
        /// Data registrazione
        /// </summary>
        /// <example>
        /// IssueDate = InboundProductTransactionModel.Entity.IssueDate
        /// </example>
        public DateTime? IssueDate
        {
            get
            {
                return InboundProductTransactionModel.Entity.IssueDate;
            }
            set
            {
                // Clearing is always accepted and also clears IssueDateTime, which this setter
                // always sets together with IssueDate.
                if (value == null)
                {
                    InboundProductTransactionModel.Entity.IssueDate = value;
                    InboundProductTransactionModel.Entity.IssueDateTime = value;
                }
                else
                {
                    // A non-null value is kept only within IssueMinDate to IssueMaxDate inclusive.
                    // For example, with ProductsValues.LastDate on day 5 and the document date on
                    // day 3, any day from 6 up to today is accepted and day 5 is ignored.
                    if (IssueMinDate <= value && IssueMaxDate >= value)
                    {
                        InboundProductTransactionModel.Entity.IssueDate = value;
                        InboundProductTransactionModel.Entity.IssueDateTime = value;
                    }
                }

                // As in DocumentDate, notifications fire after a rejected value too, and
                // DocumentMaxDate changes with the issue date.
                NotifyPropertyChanged(nameof(IssueDate));
                NotifyPropertyChanged(nameof(DocumentMaxDate));
                NotifyPropertyChanged(nameof(IssueMinDate));
            }
        }

        /// <summary>
        /// Controllo sulla possibilità di cambiare la data di emissione
        /// </summary>
        public bool CanChangeIssueDate
        {
            // The boundary, the day after ProductsValues.LastDate, is the same floor that
            // IssueMinDate applies.
            get
            {
                // The registration date may change while it is empty or falls after
                // ProductsValues.LastDate.
                return InboundProductTransactionModel.Entity.IssueDate == null
                       || InboundProductTransactionModel.Entity.IssueDate >= ProductsValues.LastDate.AddDays(1);
            }
        }

        /// <summary>
        /// Data documento massima
        /// </summary>
        /// <example>
        /// DocumentMaxDate = InboundProductTransactionModel.Entity.IssueDate.GetValueOrDefault(DateTime.Today)
        /// </example>
        public DateTime DocumentMaxDate
        {
            // With no issue date, the document date may go up to today; once an issue date is set,
            // that date becomes the ceiling.
            get { return InboundProductTransactionModel.Entity.IssueDate.GetValueOrDefault(DateTime.Today); }
        }

        /// <summary>
        /// Issue date min date
        /// </summary>
        /// <example>
        /// IssueMinDate = InboundProductTransactionModel.Entity.DocumentDate < ProductsValues.LastDate.AddDays(1) ? ProductsValues.LastDate.AddDays(1) : InboundProductTransactionModel.Entity.DocumentDate
        /// </example>
        public DateTime IssueMinDate
        {
            // Returns the later of the document date and the day after ProductsValues.LastDate.
            // For example, LastDate on day 5 and a document date on day 3 give day 6; a document
            // date on day 8 gives day 8.
            get { return InboundProductTransactionModel.Entity.DocumentDate < ProductsValues.LastDate.AddDays(1) ? ProductsValues.LastDate.AddDays(1) : InboundProductTransactionModel.Entity.DocumentDate; }
        }

        /// <summary>
        /// Issue date max date
        /// </summary>
        /// <example>
        /// IssueMaxDate = DateTime.Today
        /// </example>
        public DateTime IssueMaxDate
        {
            // Read fresh on each access, so a window left open past midnight moves the ceiling to
            // the new day.
            get { return DateTime.Today; }
        }

        /// <summary>
        /// Raw Material price decimal number
        /// </summary>
        /// <example>
        /// PriceDecimalsNumber = PriceDecimalsNumber
        /// </example>
        public decimal PriceDecimalsNumber
        {
            get
            {
                // Zero marks "not loaded yet", so a product group whose PriceDecimalsNumber is 0
                // is queried again on every read.
                if (_priceDecimalsNumber == decimal.Zero)
                {
                    // The value comes from the first row's product only. The first First throws
                    // InvalidOperationException when PurchaseOrderRows is empty, and the second
                    // throws when that product is not found.
                    int productId = PurchaseOrderRows.First().ProductId;
                    // This query opens its own context on the selected connection string and
                    // disposes it, instead of using the shared DbContext.
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _priceDecimalsNumber = (decimal)context.Products.Where(x => x.Id == productId).Select(x => x.ProductGroup.PriceDecimalsNumber).First();
                    }
                }

                return _priceDecimalsNumber;
            }
        }
        #endregion

        #region Fields
        private DelegateCommand _createMovementCommand;
        private DelegateCommand _additionalFieldsCommand;

        private ObservableCollection<PendantPurchaseOrderRow> _purchaseOrderRows;
        private DynaInboundProductTransactionModel _inboundProductTransactionModel;

        private Dictionary<int, string> _transactionTypesComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _depositLocationsComboItems;
        private Dictionary<int, string> _systemStatusComboItems;
        private Dictionary<int, string> _costCentersComboItems;
        private int _transactionTypeId;
        /// <summary>
        /// Zero doubles as the not-loaded marker for PriceDecimalsNumber.
        /// </summary>
        private decimal _priceDecimalsNumber;
        #endregion

        #region Constructors
        /// <summary>
        /// Light inbound registration window admin view model
        /// </summary>
        /// <example>
        /// StereoDefinitionsAndToolsManagementLightInboundAddViewModel viewModel = 
        /// new StereoDefinitionsAndToolsManagementLightInboundAddViewModel();
        /// </example>
        public StereoDefinitionsAndToolsManagementLightInboundAddViewModel(
            ObservableCollection<PendantPurchaseOrderRow> purchaseOrderRows, ErpDatabaseContainer dbContext) : base(true)
        {
            // The property setter is used, so a null collection is stored as null and later
            // replaced with an empty one by the getter.
            PurchaseOrderRows = purchaseOrderRows;
            // The context is supplied by the caller and shared by OpenAdditionalFields and
            // CreateMovement; this class's Dispose does not dispose it.
            DbContext = dbContext;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Метод на местене както на таймера за валидация
        /// </summary>
        /// <example>
        /// OnValidationTickElapsed();
        /// </example>
        public override Task OnValidationTickElapsed()
        {
            // Raising CanExecuteChanged on every tick makes the command re-run CanCreateMovement,
            // so the create button follows edits that raise no notification of their own.
            CreateMovementCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Open additional fields
        /// </summary>
        /// <example>
        /// OpenAdditionalFields(1);
        /// </example>
        public async Task OpenAdditionalFields(int? param)
        {
            // A null comes from a missing or non-int command parameter, and nothing is opened.
            if (param == null)
            {
                return;
            }

            // The product id is looked up among non-deleted tools. FirstOrDefaultAsync on the int
            // projection yields 0 when nothing matches, which IsNullOrZero treats as absent.
            int? toolId = await DbContext.Tools.Where(x => x.ProductId == param.Value && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();
            if (!MathExtensions.IsNullOrZero(toolId))
            {
                AdditionalFieldsViewModel<Tool, ToolModel> viewModelAdditionalFields =
                    new AdditionalFieldsViewModel<Tool, ToolModel>(
                        DbContext.AdditionalFieldDefinitions,
                        DbContext.AdditionalFields,
                        new ToolModel(toolId.Value, DbContext),
                        viewMode: true);

                // The dialog is opened with this view model's Window as owner, and its view model
                // is built in view mode.
                AdditionalFieldsWindow windowAdditionalFields = new AdditionalFieldsWindow(viewModelAdditionalFields);
                WindowsManager.OpenWindowDialog(windowAdditionalFields, Window, Resources.AdditionalFields_InlineEditableList_Title_Label);
            }

            // This check runs independently of the tool, so a product that is both a tool and a
            // stereo definition opens two windows, tool first.
            int? stereoDefinitionId = await DbContext.StereoDefinitions.Where(x => x.ProductId == param.Value && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();
            if (!MathExtensions.IsNullOrZero(stereoDefinitionId))
            {
                AdditionalFieldsViewModel<StereoDefinition, StereoDefinitionModel> viewModelAdditionalFields =
                    new AdditionalFieldsViewModel<StereoDefinition, StereoDefinitionModel>(
                        DbContext.AdditionalFieldDefinitions,
                        DbContext.AdditionalFields,
                        new StereoDefinitionModel(stereoDefinitionId.Value, DbContext),
                        viewMode: true);

                AdditionalFieldsWindow windowAdditionalFields = new AdditionalFieldsWindow(viewModelAdditionalFields);
                WindowsManager.OpenWindowDialog(windowAdditionalFields, Window, Resources.AdditionalFields_InlineEditableList_Title_Label);
            }
        }

        /// <summary>
        /// Check if movement can be created
        /// </summary>
        /// <example>
        /// CanCreateMovement();
        /// </example>
        public bool CanCreateMovement()
        {
            // A transaction type of 0 blocks creation before the header model is validated.
            if (MathExtensions.IsNullOrZero(TransactionTypeId))
            {
                return false;
            }

            // Validation of the header's own fields is left to the model.
            if (!InboundProductTransactionModel.Validate())
            {
                return false;
            }

            // Rows without HasSystemStatus always pass, while rows with it need a non-zero
            // SystemStatusId. An empty row list passes, since All returns true when there are no
            // elements.
            return PurchaseOrderRows.All(x => x.HasSystemStatus ? x.SystemStatusId != 0 : true);
        }

        /// <summary>
        /// Create movement
        /// </summary>
        /// <example>
        /// CreateMovement();
        /// </example>
        public async Task CreateMovement()
        {
            // The header is added and saved before any row, so the Entity.Id copied into each
            // row's ProductTransactionId is the stored key.
            DbContext.ProductTransactions.Add(InboundProductTransactionModel.Entity);
            await DbContext.SaveChangesAsync();

            // Each row is saved with its own SaveChangesAsync call, so a failure partway through
            // leaves the header and earlier rows stored.
            foreach (var item in PurchaseOrderRows)
            {
                // The previous status is taken from the product's tool and then from its stereo
                // definition; if both exist, the stereo definition's value wins because it is
                // assigned last.
                int? oldSystemStatus = null;
                var tool = DbContext.Tools.Where(x => x.ProductId == item.ProductId).FirstOrDefault();
                var stereoDefinition = DbContext.StereoDefinitions.Where(x => x.ProductId == item.ProductId).FirstOrDefault();

                if (tool != null)
                {
                    oldSystemStatus = tool.SystemStatusId;
                }

                if (stereoDefinition != null)
                {
                    oldSystemStatus = stereoDefinition.SystemStatusId;
                }

                DynaInboundProductTransactionRowModel rowModel = new DynaInboundProductTransactionRowModel(new ProductTransactionRow());
                // The row is linked to the header both by id and by navigation property before
                // InitializeProperties runs.
                rowModel.Entity.ProductTransactionId = InboundProductTransactionModel.Entity.Id;
                rowModel.Entity.ProductTransaction = InboundProductTransactionModel.Entity;
                rowModel.InitializeProperties();
                rowModel.PurchaseOrderRowId = item.Id;
                // A status is copied only for rows that carry one; other rows keep the
                // SystemStatusId the row model gave them.
                if (item.HasSystemStatus)
                {
                    rowModel.Entity.SystemStatusId = item.SystemStatusId;
                }

                // The unit value comes from the purchase order row's invoice value, and the row's
                // cost center is copied as is.
                rowModel.ValuePerUnit = item.InvoiceValuePerUnit;
                rowModel.Entity.CostCenterId = item.CostCenterId;
                DbContext.ProductTransactionRows.Add(rowModel.Entity);

                rowModel.Save(DbContext);

                // The location entered on the purchase order row overwrites the product's location
                // code and deposit location, and the same values are then copied to the tool and
                // the stereo definition.
                Product product = DbContext.Products.Find(item.ProductId);
                product.LocationCode = item.LocationCode;
                product.DepositLocationId = item.DepositLocationId;

                if (tool != null)
                {
                    tool.DepositLocationString = product.LocationCode;
                    tool.DepositLocationId = product.DepositLocationId;
                }

                if (stereoDefinition != null)
                {
                    stereoDefinition.DepositLocationString = product.LocationCode;
                    stereoDefinition.DepositLocationId = product.DepositLocationId;
                }

                // This save stores the row together with the product, tool and stereo definition
                // changes made for this item.
                await DbContext.SaveChangesAsync();

                // The status-change notice runs only when CustomizedCode.IsMaghreb() returns true.
                if (CustomizedCode.IsMaghreb())
                {
                    // A notice is considered only when an earlier non-zero status existed and
                    // differs from the row's new status, so a first assignment sends nothing. For
                    // example, an old status of 3 and a new one of 3 stop here; 3 and 5 go on.
                    if (!MathExtensions.IsNullOrZero(oldSystemStatus) && item.SystemStatusId != oldSystemStatus.Value)
                    {
                        SystemStatus systemStatus = DbContext.SystemStatus.Where(x => x.Id == item.SystemStatusId).FirstOrDefault();
                        string productCodeValue = DbContext.Products.Where(x => x.Id == rowModel.Entity.ProductId).Select(x => x.Code).FirstOrDefault();

                        // Only statuses flagged ShouldNotify produce a mail, and a missing status
                        // record is skipped.
                        if (systemStatus != null && systemStatus.ShouldNotify)
                        {
                            // The email model is prefilled, with subject and body from resources
                            // and the body formatted with the product code and status description,
                            // then shown in a MailWindow, one window for each qualifying row.
                            using (EmailModel dynaEmailModel = new EmailModel())
                            {
                                dynaEmailModel.Entity.Subject = App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationTitle.Label");
                                dynaEmailModel.Entity.Body = string.Format(App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationBody.Label"), productCodeValue, systemStatus.Description);
                                dynaEmailModel.PdfTemplateName = string.Empty;
                                dynaEmailModel.FromEntityName = nameof(PurchaseOrderRow);
                                // The mail is tied to the purchase order row by entity name and
                                // record id.
                                dynaEmailModel.FromTableRecordId = item.Id;

                                WindowsManager.OpenWindowDialog(new MailWindow(dynaEmailModel), Window, Resources.Emails_EmailSend_Title_Label);
                            }
                        }
                    }
                }
            }

            // The id is read before the window closes. If closing leads to Dispose, the
            // transaction model field is nulled, and the getter would then build a new, unsaved
            // model.
            var id = InboundProductTransactionModel.Entity.Id;

            Window.Close();
            // The saved transaction is reopened by id in its edit window.
            DynaInboundProductTransactionsEditableListViewModel.OpenDynaInboundProductTransactionEditWindow(id, true);
        }
        #endregion

        /// <summary>
        /// Guards the cleanup below so that repeated Dispose calls run it only once.
        /// </summary>
        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed before this class's own fields, on every call, including
            // repeated ones.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    _createMovementCommand = null;
                    _purchaseOrderRows = null;
                    _transactionTypesComboItems = null;
                    _depositsComboItems = null;
                    _depositLocationsComboItems = null;
                    _systemStatusComboItems = null;

                    // The header model is disposed through the property and the field is then
                    // cleared, so any later read would create a fresh model.
                    InboundProductTransactionModel.Dispose();
                    _inboundProductTransactionModel = null;
                }

                disposedValue = true;
            }
        }
    }
}
