/*
 * Edits one inbound product transaction row in a small window, together with the pending purchase
 * order row shown for it. The constructor sets the row id, the shared DbContext and a one-item
 * PurchaseOrderRow collection. The transaction model and the combo lists load from these on first
 * read. The date properties keep the document date no later than the issue date, or today, and
 * keep the issue date between IssueMinDate and today. Save copies the user's choices onto the row
 * and the product and saves them. It may then open an email dialog about a status change, and
 * finally closes this window and reopens the transaction's edit window.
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
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using static ERP.Core.ViewModels.StereoDefinitionsAndToolsManagementViewModel;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionsAndToolsManagementLightInboundEditViewModel : BaseViewModel
    {
        #region Commands

        private DelegateCommand _saveCommand;

        /// <summary>
        /// CanSave is checked whenever RaiseCanExecuteChanged fires, which OnValidationTickElapsed
        /// does on each validation tick.
        /// </summary>
        public DelegateCommand SaveCommand =>
            _saveCommand ?? (_saveCommand = new DelegateCommand(param => Save(), param => CanSave()));

        private DelegateCommand _additionalFieldsCommand;

        /// <summary>
        /// A parameter that is not an int becomes null here, and OpenAdditionalFields then returns
        /// without doing anything.
        /// </summary>
        public DelegateCommand AdditionalFieldsCommand =>
            _additionalFieldsCommand ?? (_additionalFieldsCommand = new DelegateCommand(param => OpenAdditionalFields(param as int?)));

        #endregion Commands

        #region Properties

        /// <summary>
        /// This must be set before InboundProductTransactionModel is first read, because the lookup
        /// uses it.
        /// </summary>
        public int ProductTransactionRowId { get; set; }
        private ObservableCollection<PendantPurchaseOrderRow> _purchaseOrderRow;

        /// <summary>
        /// The constructor replaces this collection with a single item. Save and
        /// PriceDecimalsNumber read First(), so at least one item must be present.
        /// </summary>
        public ObservableCollection<PendantPurchaseOrderRow> PurchaseOrderRow
        {
            get
            {
                if (_purchaseOrderRow == null)
                {
                    _purchaseOrderRow = new ObservableCollection<PendantPurchaseOrderRow>();
                }

                return _purchaseOrderRow;
            }
            set
            {
                _purchaseOrderRow = value;
                NotifyPropertyChanged(nameof(PurchaseOrderRow));
            }
        }

        private DynaInboundProductTransactionModel _inboundProductTransactionModel;

        public DynaInboundProductTransactionModel InboundProductTransactionModel
        {
            get
            {
                if (_inboundProductTransactionModel == null)
                {
                    // First throws if no transaction row has ProductTransactionRowId. The model is
                    // then loaded by the row's parent transaction id.
                    var entityId = DbContext.ProductTransactionRows.Where(x => x.Id.Equals(ProductTransactionRowId)).Select(x => x.ProductTransactionId).First();

                    _inboundProductTransactionModel = new DynaInboundProductTransactionModel(entityId, DbContext,
                        DynaInboundProductTransactionModel.DefaultIncludes);
                }

                return _inboundProductTransactionModel;
            }
        }

        /// <summary>
        /// This, SystemStatusComboItems and CostCentersComboItems follow one pattern: non-deleted
        /// records keyed by id, shown as "Code - Description", queried once and cached.
        /// </summary>
        private Dictionary<int, string> _depositLocationsComboItems;

        public Dictionary<int, string> DepositLocationsComboItems
        {
            get
            {
                if (_depositLocationsComboItems == null)
                {
                    using (var depositLocationsModel = new DepositLocationModel())
                    {
                        _depositLocationsComboItems = depositLocationsModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, x.Code, x.Description })
                            .ToList()
                            .Select(x => new { x.Id, Name = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _depositLocationsComboItems;
            }
        }

        private Dictionary<int, string> _systemStatusComboItems;

        public Dictionary<int, string> SystemStatusComboItems
        {
            get
            {
                if (_systemStatusComboItems == null)
                {
                    using (var systemStatusModel = new SystemStatusModel())
                    {
                        _systemStatusComboItems = systemStatusModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, x.Code, x.Description })
                            .ToList()
                            .Select(x => new { x.Id, Name = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _systemStatusComboItems;
            }
        }

        private Dictionary<int, string> _costCentersComboItems;

        public Dictionary<int, string> CostCentersComboItems
        {
            get
            {
                if (_costCentersComboItems == null)
                {
                    using (var costCentersModel = new CostCenterModel())
                    {
                        _costCentersComboItems = costCentersModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, x.Code, x.Description })
                            .ToList()
                            .Select(x => new { x.Id, Name = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _costCentersComboItems;
            }
        }

        private decimal _priceDecimalsNumber;

        public decimal PriceDecimalsNumber
        {
            get
            {
                // Zero means "not loaded". A product group whose value really is 0 is therefore
                // queried again on every read.
                if (_priceDecimalsNumber.Equals(0))
                {
                    // The decimals come from the product group of the first purchase order row's
                    // product.
                    int productId = PurchaseOrderRow.First().ProductId;
                    _priceDecimalsNumber =
                        DbContext.Products
                            .Where(x => x.Id.Equals(productId))
                            .Select(x => x.ProductGroup.PriceDecimalsNumber).First();
                }

                return _priceDecimalsNumber;
            }
        }

        private decimal _valuePerUnit;

        public decimal ValuePerUnit
        {
            get => _valuePerUnit;
            set
            {
                _valuePerUnit = value;
                NotifyPropertyChanged(nameof(ValuePerUnit));
            }
        }

        public DateTime DocumentDate
        {
            get => InboundProductTransactionModel.Entity.DocumentDate;
            set
            {
                // A date later than DocumentMaxDate is ignored. The notifications still fire, so
                // the bound control shows the stored value again. For example, with issue date day
                // 10, setting day 12 leaves the document date unchanged.
                if (value <= DocumentMaxDate)
                {
                    InboundProductTransactionModel.Entity.DocumentDate = value;
                }

                NotifyPropertyChanged(nameof(DocumentDate));
                // DocumentMaxDate and IssueMinDate depend on both dates, so both are refreshed
                // after every set.
                NotifyPropertyChanged(nameof(DocumentMaxDate));
                NotifyPropertyChanged(nameof(IssueMinDate));
            }
        }

        public DateTime? IssueDate
        {
            get => InboundProductTransactionModel.Entity.IssueDate;
            set
            {
                // Null clears both IssueDate and IssueDateTime. A non-null value outside
                // IssueMinDate to IssueMaxDate is ignored.
                if (value == null)
                {
                    InboundProductTransactionModel.Entity.IssueDate = null;
                    InboundProductTransactionModel.Entity.IssueDateTime = null;
                }
                else if (IssueMinDate <= value && IssueMaxDate >= value)
                {
                    InboundProductTransactionModel.Entity.IssueDate = value;
                    InboundProductTransactionModel.Entity.IssueDateTime = value;
                }

                NotifyPropertyChanged(nameof(IssueDate));
                NotifyPropertyChanged(nameof(DocumentMaxDate));
                NotifyPropertyChanged(nameof(IssueMinDate));
            }
        }

        /// <summary>
        /// True when no issue date is set, or when it falls on or after the day after
        /// ProductsValues.LastDate.
        /// </summary>
        public bool CanChangeIssueDate =>
            InboundProductTransactionModel.Entity.IssueDate == null || InboundProductTransactionModel.Entity.IssueDate >= ProductsValues.LastDate.AddDays(1);

        /// <summary>
        /// Without an issue date, the document date may be any day up to today.
        /// </summary>
        public DateTime DocumentMaxDate => InboundProductTransactionModel.Entity.IssueDate ?? DateTime.Today;

        /// <summary>
        /// Takes the later of DocumentDate and the day after ProductsValues.LastDate. With LastDate
        /// day 10, a DocumentDate of day 8 gives day 11, and a DocumentDate of day 15 gives day 15.
        /// </summary>
        public DateTime IssueMinDate =>
            ProductsValues.LastDate.AddDays(1) <= InboundProductTransactionModel.Entity.DocumentDate ?
            InboundProductTransactionModel.Entity.DocumentDate :
            ProductsValues.LastDate.AddDays(1);

        public DateTime IssueMaxDate => DateTime.Today;

        #endregion Properties

        #region Constructors

        public StereoDefinitionsAndToolsManagementLightInboundEditViewModel(int productTransactionRowId, PendantPurchaseOrderRow pendantPurchaseOrderRow,
            ErpDatabaseContainer dbContext) : base(true)
        {
            // DbContext is assigned first because the lazy properties query through it.
            DbContext = dbContext;
            ProductTransactionRowId = productTransactionRowId;
            PurchaseOrderRow = new ObservableCollection<PendantPurchaseOrderRow>(new List<PendantPurchaseOrderRow>() { pendantPurchaseOrderRow });
        }

        #endregion Constructors

        #region Methods

        public async override Task OnValidationTickElapsed()
        {
            // Re-evaluates CanSave so the Save button follows validation as the user edits.
            SaveCommand.RaiseCanExecuteChanged();

            await base.OnValidationTickElapsed();
        }

        public async Task OpenAdditionalFields(int? param)
        {
            if (!param.HasValue)
            {
                return;
            }

            // Id is projected as an int, so a missing tool yields 0 rather than null. IsNullOrZero
            // covers both cases.
            int? toolId = await DbContext.Tools.Where(x => x.ProductId == param.Value && !x.IsDeleted)
                              .Select(x => x.Id).FirstOrDefaultAsync();

            if (!toolId.IsNullOrZero())
            {
                var viewModel = new AdditionalFieldsViewModel<Tool, ToolModel>(DbContext.AdditionalFieldDefinitions,
                                                                                      DbContext.AdditionalFields,
                                                                                      new ToolModel(toolId.Value, DbContext));
                AdditionalFieldsWindow window = new AdditionalFieldsWindow(viewModel);
                WindowsManager.OpenWindowDialog(window, Window, Resources.AdditionalFields_InlineEditableList_Title_Label);
            }

            // The stereo lookup runs whatever the tool result was. If the product has both, the
            // tool dialog opens first and the stereo dialog after it closes.
            int? stereoDefinitionId = await DbContext.StereoDefinitions.Where(x => x.ProductId == param.Value && !x.IsDeleted)
                              .Select(x => x.Id).FirstOrDefaultAsync();

            if (!stereoDefinitionId.IsNullOrZero())
            {
                var viewModel = new AdditionalFieldsViewModel<StereoDefinition, StereoDefinitionModel>(DbContext.AdditionalFieldDefinitions,
                                                                                                       DbContext.AdditionalFields,
                                                                                                       new StereoDefinitionModel(stereoDefinitionId.Value, DbContext));
                AdditionalFieldsWindow window = new AdditionalFieldsWindow(viewModel);
                WindowsManager.OpenWindowDialog(window, Window, Resources.AdditionalFields_InlineEditableList_Title_Label);
            }
        }

        public bool CanSave()
        {
            if (!InboundProductTransactionModel.Validate())
            {
                return false;
            }

            // Only rows marked HasSystemStatus must carry a non-zero SystemStatusId. Other rows
            // always pass.
            return PurchaseOrderRow.All(x =>
            {
                if (x.HasSystemStatus)
                {
                    return x.SystemStatusId != 0;
                }
                return true;
            });
        }

        public async Task Save()
        {
            var rowModel = new DynaInboundProductTransactionRowModel(ProductTransactionRowId, DbContext);
            int? oldSystemStatus = null;

            // The old status is read before the row changes. If the product has both a tool and a
            // stereo definition, the stereo status wins because it is assigned last.
            var tool = DbContext.Tools.FirstOrDefault(x => x.ProductId == rowModel.Entity.ProductId);
            var stereo = DbContext.StereoDefinitions.FirstOrDefault(x => x.ProductId.Equals(rowModel.Entity.ProductId));

            if (tool != null)
                oldSystemStatus = tool.SystemStatusId;

            if (stereo != null)
                oldSystemStatus = stereo.SystemStatusId;

            bool changedSystemStatus = rowModel.Entity.SystemStatusId != PurchaseOrderRow.First().SystemStatusId;

            // Without HasSystemStatus the row keeps its current status.
            if (PurchaseOrderRow.First().HasSystemStatus)
            {
                rowModel.Entity.SystemStatusId = PurchaseOrderRow.First().SystemStatusId;
            }

            rowModel.ValuePerUnit = PurchaseOrderRow.First().InvoiceValuePerUnit;

            rowModel.Entity.CostCenterId = PurchaseOrderRow.First().CostCenterId;

            // The product's location changes below are written by the SaveChangesAsync call that
            // follows.
            rowModel.Save(DbContext);

            // Find returns the tracked product, so its changes are saved with the context.
            Product product = DbContext.Products.Find(rowModel.Entity.ProductId);
            product.LocationCode = PurchaseOrderRow.First().LocationCode;
            product.DepositLocationId = PurchaseOrderRow.First().DepositLocationId;

            await DbContext.SaveChangesAsync();

            // Notifies only when there was a previous tool or plate status and it differs from the
            // new row status. A new status that does not exist (for example null) sends no
            // notification.
            if (CustomizedCode.IsFentenia() && !oldSystemStatus.IsNullOrZero())
            {
                // At this point SystemStatusId already holds the new status, so the comparison is
                // new against old.
                if (rowModel.Entity.SystemStatusId != oldSystemStatus)
                {
                    var systemStatus = DbContext.SystemStatus
                                            .FirstOrDefault(x => x.Id == rowModel.Entity.SystemStatusId);
                    string productCode = DbContext.Products
                                            .Where(x => x.Id.Equals(rowModel.Entity.ProductId))
                                            .Select(x => x.Code)
                                            .FirstOrDefault();
                    if (systemStatus != null && systemStatus.ShouldNotify)
                    {
                        using (var emailModel = new EmailModel())
                        {
                            emailModel.Entity.Subject = App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationTitle.Label");
                            emailModel.Entity.Body = string.Format(App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationBody.Label"), productCode, systemStatus.Description);
                            emailModel.PdfTemplateName = string.Empty;
                            // FromEntityName and FromTableRecordId tie the email to this
                            // transaction row.
                            emailModel.FromEntityName = "ProductTransactionRow";
                            emailModel.FromTableRecordId = rowModel.Entity.Id;
                            WindowsManager.OpenWindowDialog(new MailWindow(emailModel), Window, Resources.Emails_EmailSend_Title_Label);
                        }
                    }
                }
            }

            // The window closes before the transaction edit window opens, so the two are not shown
            // together.
            Window.Close();

            DynaInboundProductTransactionsEditableListViewModel.OpenDynaInboundProductTransactionEditWindow(rowModel.Entity.ProductTransactionId, true);
        }

        #endregion Methods

        #region Dispose pattern

        /// <summary>
        /// This hides the base class's flag, so this class's cleanup is guarded on its own after
        /// base.Dispose runs.
        /// </summary>
        private new bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    _saveCommand = null;
                    _depositLocationsComboItems = null;
                    _systemStatusComboItems = null;

                    // The cached transaction model is disposed and cleared, so a later read would
                    // load a new one.
                    if (_inboundProductTransactionModel != null)
                    {
                        _inboundProductTransactionModel.Dispose();
                        _inboundProductTransactionModel = null;
                    }
                }

                disposedValue = true;
            }
        }

        #endregion Dispose pattern
    }
}
