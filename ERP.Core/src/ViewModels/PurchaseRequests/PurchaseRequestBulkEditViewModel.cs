/*
 * Loads the purchase requests that share one session hash and are still in the "request made"
 * status, and edits them as one batch. From that batch it can also create or queue purchase orders
 * and purchase quotes, build a consume product transaction or export a grouped PDF. The first
 * loaded request becomes the header, and each header property setter writes its value into the
 * header entity and then copies it into every row, so rows stay in line with the header. Every row
 * and every lookup shares the base DbContext, and Save commits all pending adds and removals with
 * one SaveChanges call. A periodic validation tick re-raises every command's can-execute state,
 * and Validate fills Errors and Warnings from the two validators.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.DynaProductTransactions;
using ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Core.UserControls.PurchaseQuotes;
using ERP.Core.UserControls.PurchaseRequests;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Core.ViewModels.PurchaseRequests;
using ERP.Core.ViewModels.Suppliers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using Meziantou.Framework.Win32;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using SAPBusinessObjects.WPF.Viewer;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.ProductStocks;
using System.Data.Entity;
using System.CodeDom;
using ERP.Domain.Components.NotificationAlert;
using ERP.Core.ViewModels.Deadlines;
using ERP.Core.UserControls.Products;
using ZetaLongPaths;

namespace ERP.Core.ViewModels.PurchaseRequests;

public class PurchaseRequestBulkEditViewModel : BaseViewModel
{
    /// <summary>
    /// Backing list for PurchaseRequests, created on first read. Each item wraps its own
    /// PurchaseRequestModel, and the header setters loop over this list to push shared values into
    /// each row.
    /// </summary>
    private ObservableCollection<PurchaseRequestCollectionItemViewModel> _purchaseRequests;

    /// <summary>
    /// Model of the first loaded request. Its entity is the source for the shared values that the
    /// setters copy to rows and that _buildPurchaseRequest copies into new rows.
    /// </summary>
    private PurchaseRequestModel _headerModel;

    /// <summary>
    /// Cache for SystemCurrency. It is null until the getter first asks CurrencyModel for the
    /// default currency.
    /// </summary>
    public Currency _systemCurrency = null;

    /// <summary>
    /// The lookup caches below are null until their getter first builds them. Once built, they are
    /// reused for the life of this view model. The one exception is the machine sections cache,
    /// which the MachineId setter clears.
    /// </summary>
    private Dictionary<int, string> _purchaseOrderReasonComboItems;

    private Dictionary<int, string> _machineComboItems;

    /// <summary>
    /// Depends on the selected header machine, so MachineId resets it to null to force a new query
    /// on the next read.
    /// </summary>
    private Dictionary<int, string> _machineSectionsComboItems;

    private Dictionary<int, string> _paymentMethodComboItems;

    private Dictionary<int, string> _carriageTypeComboItems;

    private Dictionary<int, string> _transportTypeComboItems;

    private Dictionary<int, string> _currencyComboItems;

    private Dictionary<int, string> _depositComboItems;

    /// <summary>
    /// Created on first read with this window as owner, and disposed in Dispose.
    /// </summary>
    private SuppliersSearchListViewModel _suppliersSearchListViewModel;

    private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;

    /// <summary>
    /// Command backing fields, each created on first read of its property. OnValidationTickElapsed
    /// refreshes their can-execute state on each tick.
    /// </summary>
    private DelegateCommand _createConsumeCommand;

    private DelegateCommand _openAttachmentsCommand;

    private DelegateCommand _openAdditionalFieldsCommand;

    private DelegateCommand _addCommand;

    private DelegateCommand _deleteCommand;

    private DelegateCommand _saveCommand;

    private DelegateCommand _queuePurchaseOrdersCommand;

    private DelegateCommand _createPurchaseOrdersCommand;

    private DelegateCommand _openProductStockCommand;

    private DelegateCommand _openNotesCommand;

    private DelegateCommand _queuePurchaseQuotesCommand;

    private DelegateCommand _createPurchaseQuotesCommand;

    private DelegateCommand _exportGroupedPdfCommand;

    /// <summary>
    /// Holds the failures from the last Validate call. HasErrors and HasWarnings test whether each
    /// one yields at least one item.
    /// </summary>
    private IEnumerable _errors;

    private IEnumerable _warnings;

    /// <summary>
    /// Three-state cache for HasConsumedCreated: null means not yet queried. CreateConsume sets it
    /// back to null when the consume window closes, so the next read queries the database again.
    /// </summary>
    private bool? _hasConsumedCreated = null;

    /// <summary>
    /// Set while CreateConsume is building the transaction. CreateConsume returns at once if this
    /// is already true.
    /// </summary>
    private bool _isCreatingConsume = false;

    public ObservableCollection<PurchaseRequestCollectionItemViewModel> PurchaseRequests
    {
        get
        {
            if (_purchaseRequests == null)
            {
                _purchaseRequests = new ObservableCollection<PurchaseRequestCollectionItemViewModel>();
            }

            return _purchaseRequests;
        }
    }

    /// <summary>
    /// The setter raises change notifications for the header-bound properties as well as
    /// HeaderModel itself. Their getters read straight through HeaderModel.Entity, so without these
    /// notifications bound controls would keep showing values from the previous header.
    /// </summary>
    public PurchaseRequestModel HeaderModel
    {
        get
        {
            return _headerModel;
        }
        set
        {
            _headerModel = value;
            NotifyPropertyChanged("HeaderModel");
            NotifyPropertyChanged("PaymentMethodId");
            NotifyPropertyChanged("TransportTypeId");
            NotifyPropertyChanged("CarriageTypeId");
            NotifyPropertyChanged("DeadlineId");
            NotifyPropertyChanged("CurrencyId");
            NotifyPropertyChanged("SupplierId");
        }
    }

    /// <summary>
    /// Changing the supplier is the broadest header edit. It re-copies every shared field to all
    /// rows and shifts row delivery dates by the change in supplier lead time.
    /// </summary>
    public int? SupplierId
    {
        get
        {
            return HeaderModel.Entity.SupplierId;
        }
        set
        {
            // Read before the change. A null supplier id or a supplier that is not found both
            // count as a lead time of 0.
            var previousLeadTime = HeaderModel.Entity.SupplierId.HasValue ? (DbContext.Suppliers.FirstOrDefault(x => x.Id == HeaderModel.Entity.SupplierId)?.LeadTime ?? 0) : 0;

            // Goes through the model-level setter rather than the entity. The loop below then
            // reads the header entity, so whatever that setter left in the deposit, payment,
            // transport, carriage, deadline, currency and exchange rate fields reaches every row.
            HeaderModel.SupplierId = value;
            var newLeadTime = HeaderModel.Entity.SupplierId.HasValue ? (DbContext.Suppliers.FirstOrDefault(x => x.Id == HeaderModel.Entity.SupplierId)?.LeadTime ?? 0) : 0;
            foreach (var purchaseRequest in PurchaseRequests)
            {
                purchaseRequest.Model.Entity.SupplierId = HeaderModel.SupplierId;
                purchaseRequest.Model.Entity.DepositId = HeaderModel.Entity.DepositId;
                purchaseRequest.Model.Entity.PaymentMethodId = HeaderModel.Entity.PaymentMethodId;
                purchaseRequest.Model.Entity.TransportTypeId = HeaderModel.Entity.TransportTypeId;
                purchaseRequest.Model.Entity.CarriageTypeId = HeaderModel.Entity.CarriageTypeId;
                purchaseRequest.Model.Entity.DeadlineId = HeaderModel.Entity.DeadlineId;
                purchaseRequest.Model.Entity.CurrencyId = HeaderModel.Entity.CurrencyId;
                purchaseRequest.Model.Entity.ExchangeRateValue = HeaderModel.Entity.ExchangeRateValue;
                // The row that is the header takes the header's own delivery date. Other rows keep
                // their date shifted by the lead-time difference, and rows with no delivery date
                // stay empty. Example: old lead time 5, new lead time 8, a row due 12 days from
                // now ends up due 15 days from now.
                if (purchaseRequest.Model.Entity.Id == HeaderModel.Entity.Id)
                {
                    purchaseRequest.Model.Entity.DeliveryDate = HeaderModel.Entity.DeliveryDate;
                }
                else if (purchaseRequest.Model.Entity.DeliveryDate.HasValue)
                {
                    purchaseRequest.Model.Entity.DeliveryDate = purchaseRequest.Model.Entity.DeliveryDate.Value.AddDays(previousLeadTime * -1).AddDays(newLeadTime);
                }
            }

            // Raised after the loop so bound controls re-read every header field that the supplier
            // change may have rewritten.
            NotifyPropertyChanged("PaymentMethodId");
            NotifyPropertyChanged("DepositId");
            NotifyPropertyChanged("TransportTypeId");
            NotifyPropertyChanged("CarriageTypeId");
            NotifyPropertyChanged("DeadlineId");
            NotifyPropertyChanged("CurrencyId");
            NotifyPropertyChanged("SupplierId");
        }
    }

    public int? PaymentMethodId
    {
        get
        {
            return HeaderModel.Entity.PaymentMethodId;
        }
        // The same three steps apply in the other simple header setters: write the header entity,
        // copy the value into each row, then notify. Rows added later get the value through
        // _buildPurchaseRequest.
        set
        {
            HeaderModel.Entity.PaymentMethodId = value;
            foreach (var purchaseRequest in PurchaseRequests)
            {
                purchaseRequest.Model.Entity.PaymentMethodId = HeaderModel.Entity.PaymentMethodId;
            }

            NotifyPropertyChanged("PaymentMethodId");
        }
    }

    public int? TransportTypeId
    {
        get
        {
            return HeaderModel.Entity.TransportTypeId;
        }
        set
        {
            HeaderModel.Entity.TransportTypeId = value;
            foreach (var purchaseRequest in PurchaseRequests)
            {
                purchaseRequest.Model.Entity.TransportTypeId = HeaderModel.Entity.TransportTypeId;
            }

            NotifyPropertyChanged("TransportTypeId");
        }
    }

    public int? CarriageTypeId
    {
        get
        {
            return HeaderModel.Entity.CarriageTypeId;
        }
        set
        {
            HeaderModel.Entity.CarriageTypeId = value;
            foreach (var purchaseRequest in PurchaseRequests)
            {
                purchaseRequest.Model.Entity.CarriageTypeId = HeaderModel.Entity.CarriageTypeId;
            }

            NotifyPropertyChanged("CarriageTypeId");
        }
    }

    public int? DeadlineId
    {
        get
        {
            return HeaderModel.Entity.DeadlineId;
        }
        set
        {
            HeaderModel.Entity.DeadlineId = value;
            foreach (var purchaseRequest in PurchaseRequests)
            {
                purchaseRequest.Model.Entity.DeadlineId = HeaderModel.Entity.DeadlineId;
            }

            NotifyPropertyChanged("DeadlineId");
        }
    }

    public int? CurrencyId
    {
        get
        {
            return HeaderModel.Entity.CurrencyId;
        }
        set
        {
            // Unlike most header setters, this one goes through the model-level CurrencyId on the
            // header and on each row, so whatever logic that setter runs also runs for every row.
            // The loop reads the header entity after the model setter has run.
            HeaderModel.CurrencyId = value;
            foreach (var purchaseRequest in PurchaseRequests)
            {
                purchaseRequest.Model.CurrencyId = HeaderModel.Entity.CurrencyId;
            }

            NotifyPropertyChanged("CurrencyId");
        }
    }

    public int? DepositId
    {
        get
        {
            return HeaderModel.Entity.DepositId;
        }
        set
        {
            HeaderModel.Entity.DepositId = value;
            foreach (var purchaseRequest in PurchaseRequests)
            {
                purchaseRequest.Model.Entity.DepositId = HeaderModel.Entity.DepositId;
            }

            NotifyPropertyChanged("DepositId");
            // Also raises HeaderModel so bindings that go through the header model pick up the new
            // deposit.
            NotifyPropertyChanged("HeaderModel");
        }
    }

    public int? MachineId
    {
        get
        {
            return HeaderModel.Entity.MachineId;
        }
        set
        {
            HeaderModel.Entity.MachineId = value;
            foreach (var purchaseRequest in PurchaseRequests)
            {
                purchaseRequest.Model.Entity.MachineId = HeaderModel.Entity.MachineId;
            }

            NotifyPropertyChanged("MachineId");

            // A section belongs to a machine, so changing the machine clears the section. This
            // runs through the MachineSectionId setter, which also clears it on every row.
            // Dropping the cache then makes MachineSectionsComboItems list only the new machine's
            // sections.
            MachineSectionId = null;
            _machineSectionsComboItems = null;
            NotifyPropertyChanged("MachineSectionsComboItems");
        }
    }

    public int? MachineSectionId
    {
        get
        {
            return HeaderModel.Entity.MachineSectionId;
        }
        set
        {
            HeaderModel.Entity.MachineSectionId = value;
            foreach (var purchaseRequest in PurchaseRequests)
            {
                purchaseRequest.Model.Entity.MachineSectionId = HeaderModel.Entity.MachineSectionId;
            }

            NotifyPropertyChanged("MachineSectionId");
        }
    }

    public int? PurchaseOrderReasonId
    {
        get
        {
            return HeaderModel.Entity.PurchaseOrderReasonId;
        }
        set
        {
            HeaderModel.Entity.PurchaseOrderReasonId = value;
            foreach (var purchaseRequest in PurchaseRequests)
            {
                purchaseRequest.Model.Entity.PurchaseOrderReasonId = HeaderModel.Entity.PurchaseOrderReasonId;
            }

            NotifyPropertyChanged("PurchaseOrderReasonId");
        }
    }

    public Currency SystemCurrency
    {
        get
        {
            if (_systemCurrency == null)
            {
                _systemCurrency = CurrencyModel.GetDefaultCurrency();
            }

            return _systemCurrency;
        }
    }

    /// <summary>
    /// Lists non-deleted reasons keyed by id. The query is materialised by ToDictionary before the
    /// using-declared model is disposed at the end of the block.
    /// </summary>
    public Dictionary<int, string> PurchaseOrderReasonComboItems
    {
        get
        {
            if (_purchaseOrderReasonComboItems == null)
            {
                using var purchaseOrderReasonModel = new PurchaseOrderReasonModel();
                _purchaseOrderReasonComboItems = purchaseOrderReasonModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
            }

            return _purchaseOrderReasonComboItems;
        }
    }

    public Dictionary<int, string> MachineComboItems
    {
        get
        {
            if (_machineComboItems == null)
            {
                using var machineModel = new MachineModel();
                // Display text is the code and the description joined by " - ".
                _machineComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Code, x.Description }).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
            }

            return _machineComboItems;
        }
    }

    public Dictionary<int, string> MachineSectionsComboItems
    {
        get
        {
            if (_machineSectionsComboItems == null)
            {
                using var machineSectionModel = new MachineSectionModel();
                // Lists only non-deleted sections whose machine matches the current header
                // MachineId.
                _machineSectionsComboItems = machineSectionModel.GetEntities(x => !x.IsDeleted && x.MachineId == MachineId).Select(x => new { x.Id, x.Name }).ToDictionary(x => x.Id, x => x.Name);
            }

            return _machineSectionsComboItems;
        }
    }

    public Dictionary<int, string> PaymentMethodComboItems
    {
        get
        {
            if (_paymentMethodComboItems == null)
            {
                using var paymentMethodModel = new PaymentMethodModel();
                _paymentMethodComboItems = paymentMethodModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
            }

            return _paymentMethodComboItems;
        }
    }

    public Dictionary<int, string> CarriageTypeComboItems
    {
        get
        {
            if (_carriageTypeComboItems == null)
            {
                using var carriageTypeModel = new CarriageTypeModel();
                _carriageTypeComboItems = carriageTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
            }


            return _carriageTypeComboItems;
        }
    }

    public Dictionary<int, string> TransportTypeComboItems
    {
        get
        {
            if (_transportTypeComboItems == null)
            {
                using var transportTypeModel = new TransportTypeModel();
                _transportTypeComboItems = transportTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
            }

            return _transportTypeComboItems;
        }
    }

    public Dictionary<int, string> CurrencyComboItems
    {
        get
        {
            if (_currencyComboItems == null)
            {
                using var currencyModel = new CurrencyModel();
                _currencyComboItems = currencyModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
            }

            return _currencyComboItems;
        }
    }

    public Dictionary<int, string> DepositComboItems
    {
        get
        {
            if (_depositComboItems == null)
            {
                using var depositModel = new DepositModel();
                _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
            }

            return _depositComboItems;
        }
    }

    public SuppliersSearchListViewModel SuppliersSearchListViewModel
    {
        get
        {
            if (_suppliersSearchListViewModel == null)
            {
                _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
            }

            return _suppliersSearchListViewModel;
        }
    }

    public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
    {
        get
        {
            if (_deadlinesDynaSearchListViewModel == null)
            {
                _deadlinesDynaSearchListViewModel = new DeadlinesDynaSearchListViewModel(Window);
            }

            return _deadlinesDynaSearchListViewModel;
        }
    }

    /// <summary>
    /// Enabled only in consume mode, under the rules in CanCreateConsume.
    /// </summary>
    public DelegateCommand CreateConsumeCommand
    {
        get
        {
            if (_createConsumeCommand == null)
            {
                _createConsumeCommand = new DelegateCommand(param => CreateConsume(), param => CanCreateConsume());
            }

            return _createConsumeCommand;
        }
    }

    public DelegateCommand OpenAttachmentsCommand
    {
        get
        {
            if (_openAttachmentsCommand == null)
            {
                // Both delegates receive the grid row as the parameter. Any other parameter type
                // becomes null, which the can-execute check rejects.
                _openAttachmentsCommand = new DelegateCommand(param => OpenAttachments(param as PurchaseRequestCollectionItemViewModel), param => CanOpenAttachments(param as PurchaseRequestCollectionItemViewModel));
            }

            return _openAttachmentsCommand;
        }
    }

    public DelegateCommand OpenAdditionalFieldsCommand
    {
        get
        {
            if (_openAdditionalFieldsCommand == null)
            {
                _openAdditionalFieldsCommand = new DelegateCommand(param => OpenAdditionalFields(param as PurchaseRequestCollectionItemViewModel), param => CanOpenAdditionalFields(param as PurchaseRequestCollectionItemViewModel));
            }

            return _openAdditionalFieldsCommand;
        }
    }

    public DelegateCommand AddCommand
    {
        get
        {
            // Returns null while CanDispose is true. Dispose clears _saveCommand and
            // _deleteCommand, and these getters only rebuild them when CanDispose is false.
            if (_addCommand == null && !CanDispose)
            {
                _addCommand = new DelegateCommand(param => Add(param), param => CanAdd(param));
            }

            return _addCommand;
        }
    }

    public DelegateCommand DeleteCommand
    {
        get
        {
            if (_deleteCommand == null && !CanDispose)
            {
                _deleteCommand = new DelegateCommand(param => Delete(param as PurchaseRequestCollectionItemViewModel), param => CanDelete(param as PurchaseRequestCollectionItemViewModel));
            }

            return _deleteCommand;
        }
    }

    public DelegateCommand SaveCommand
    {
        get
        {
            if (_saveCommand == null && !CanDispose)
            {
                _saveCommand = new DelegateCommand(param => Save(param), param => CanSave(param));
            }

            return _saveCommand;
        }
    }

    public DelegateCommand QueuePurchaseOrdersCommand
    {
        get
        {
            if (_queuePurchaseOrdersCommand == null)
            {
                _queuePurchaseOrdersCommand = new DelegateCommand(param => QueuePurchaseOrders(), param => CanQueuePurchaseOrders());
            }

            return _queuePurchaseOrdersCommand;
        }
    }

    public DelegateCommand CreatePurchaseOrdersCommand
    {
        get
        {
            if (_createPurchaseOrdersCommand == null)
            {
                _createPurchaseOrdersCommand = new DelegateCommand(param => CreatePurchaseOrders(), param => CanCreatePurchaseOrders());
            }

            return _createPurchaseOrdersCommand;
        }
    }

    public DelegateCommand OpenProductStockCommand
    {
        get
        {
            if (_openProductStockCommand == null)
            {
                // Can-execute rejects any parameter that is not a boxed int, so the cast in
                // execute only runs on an int product id.
                _openProductStockCommand = new DelegateCommand(param => OpenProductStock((int)param), param => param is int productId && CanOpenProductStock(productId));
            }

            return _openProductStockCommand;
        }
    }

    public DelegateCommand OpenNotesCommand
    {
        get
        {
            if (_openNotesCommand == null)
            {
                _openNotesCommand = new DelegateCommand(param => OpenNotes(param as PurchaseRequestCollectionItemViewModel), param => CanOpenNotes(param as PurchaseRequestCollectionItemViewModel));
            }

            return _openNotesCommand;
        }
    }

    public DelegateCommand QueuePurchaseQuotesCommand
    {
        get
        {
            if (_queuePurchaseQuotesCommand == null)
            {
                _queuePurchaseQuotesCommand = new DelegateCommand(param => QueuePurchaseQuotes(), param => CanQueuePurchaseQuotes());
            }

            return _queuePurchaseQuotesCommand;
        }
    }

    public DelegateCommand CreatePurchaseQuotesCommand
    {
        get
        {
            if (_createPurchaseQuotesCommand == null)
            {
                _createPurchaseQuotesCommand = new DelegateCommand(param => CreatePurchaseQuotes(), param => CanCreatePurchaseQuotes());
            }

            return _createPurchaseQuotesCommand;
        }
    }

    public DelegateCommand ExportGroupedPdfCommand 
    {
        get
        {
            if (_exportGroupedPdfCommand == null)
            {
                _exportGroupedPdfCommand = new DelegateCommand(param => ExportGroupedPdf(), param => CanExportGroupedPdf());
            }

            return _exportGroupedPdfCommand;
        }
    }

    public AbstractValidator<PurchaseRequestBulkEditViewModel> Validator { get; set; }

    public AbstractValidator<PurchaseRequestBulkEditViewModel> WarningValidator { get; set; }

    public IEnumerable Errors
    {
        get
        {
            return _errors;
        }
        set
        {
            _errors = value;
            NotifyPropertyChanged("Errors");
            NotifyPropertyChanged("HasErrors");
        }
    }

    public bool HasErrors
    {
        get
        {
            // Starts a fresh enumerator on each read and only checks that a first item exists. A
            // null or empty collection both give false.
            return _errors != null && _errors.GetEnumerator().MoveNext();
        }
    }

    public IEnumerable Warnings
    {
        get
        {
            return _warnings;
        }
        set
        {
            _warnings = value;
            NotifyPropertyChanged("Warnings");
            NotifyPropertyChanged("HasWarnings");
        }
    }

    public bool HasWarnings
    {
        get
        {
            return _warnings != null && _warnings.GetEnumerator().MoveNext();
        }
    }

    public bool IsConsume { get; set; }

    /// <summary>
    /// Builds the batch from the request-made status id held in AppSettings and the given session
    /// hash. Only non-deleted requests in that status are loaded.
    /// </summary>
    public PurchaseRequestBulkEditViewModel(string sessionHash, bool isConsume = false) : base(true)
    {
        IsConsume = isConsume;
        var requestMade = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");
        var erpPurchaseRequests = DbContext.PurchaseRequests.Where(x => !x.IsDeleted && x.SessionHash == sessionHash && x.StatusId == requestMade).ToList();

        // When nothing matches, no header is set and the row list stays empty.
        if (erpPurchaseRequests != null && erpPurchaseRequests.Any())
        {
            // The header gets a model of its own for the first request, built on the shared
            // DbContext. It is separate from the row model of that same request.
            HeaderModel = new PurchaseRequestModel(erpPurchaseRequests.First().Id, DbContext, PurchaseRequestModel.DefaultIncludes);
            foreach (var erpPurchaseRequest in erpPurchaseRequests)
            {
                using var erpPurchaseRequestModel = new PurchaseRequestModel(erpPurchaseRequest.Id, DbContext, PurchaseRequestModel.DefaultIncludes);
                PurchaseRequests.Add(new PurchaseRequestCollectionItemViewModel(erpPurchaseRequestModel, Window, DbContext));
            }
        }

        // The batch counts as opened in view when any single row is.
        IsOpenedInView = PurchaseRequests.Any(x => x.IsOpenedInView);

        // Consume mode selects the consume-specific action bar. Both action bars bind to this view
        // model.
        if (isConsume)
        {
            WindowActions = new UserControls.PurchaseRequests.ConsumePurchaseRequestEditWindowActions { DataContext = this };
        }
        else
        {
            WindowActions = new PurchaseRequestEditWindowActions { DataContext = this };
        }
    }

    /// <summary>
    /// Runs on each validation tick. Raising CanExecuteChanged makes bound controls query each
    /// can-execute method again. For SaveCommand that means CanSave, which runs Validate, so Errors
    /// and Warnings refresh on the same cycle.
    /// </summary>
    public override Task OnValidationTickElapsed()
    {
        SaveCommand.RaiseCanExecuteChanged();
        DeleteCommand.RaiseCanExecuteChanged();
        OpenAttachmentsCommand.RaiseCanExecuteChanged();
        OpenAdditionalFieldsCommand.RaiseCanExecuteChanged();
        QueuePurchaseOrdersCommand.RaiseCanExecuteChanged();
        OpenProductStockCommand.RaiseCanExecuteChanged();
        CreatePurchaseOrdersCommand.RaiseCanExecuteChanged();
        CreatePurchaseQuotesCommand.RaiseCanExecuteChanged();
        QueuePurchaseQuotesCommand.RaiseCanExecuteChanged();
        ExportGroupedPdfCommand.RaiseCanExecuteChanged();
        CreateConsumeCommand.RaiseCanExecuteChanged();
        return base.OnValidationTickElapsed();
    }

    private bool CanAdd(object param)
    {
        return true;
    }

    /// <summary>
    /// The new row stays detached from the DbContext until Save adds it and gives it a document
    /// number.
    /// </summary>
    private void Add(object param)
    {
        PurchaseRequests.Add(new PurchaseRequestCollectionItemViewModel(new PurchaseRequestModel(_buildPurchaseRequest()), Window, DbContext));
    }

    /// <summary>
    /// Builds an unsaved request that inherits the header's shared fields, machine, section, type
    /// and reason. The applicant is the current session user and the status is request made. The
    /// session hash is not set here, because Save fills it in.
    /// </summary>
    private PurchaseRequest _buildPurchaseRequest()
    {
        var purchaseRequest = new PurchaseRequest();
        purchaseRequest.SupplierId = HeaderModel.SupplierId;
        purchaseRequest.PaymentMethodId = HeaderModel.Entity.PaymentMethodId;
        purchaseRequest.TransportTypeId = HeaderModel.Entity.TransportTypeId;
        purchaseRequest.CarriageTypeId = HeaderModel.Entity.CarriageTypeId;
        purchaseRequest.DeadlineId = HeaderModel.Entity.DeadlineId;
        purchaseRequest.CurrencyId = HeaderModel.Entity.CurrencyId;
        purchaseRequest.ExchangeRateValue = HeaderModel.Entity.ExchangeRateValue;
        purchaseRequest.DepositId = HeaderModel.Entity.DepositId;
        purchaseRequest.MachineId = HeaderModel.Entity.MachineId;
        purchaseRequest.Type = HeaderModel.Entity.Type;
        purchaseRequest.MachineSectionId = HeaderModel.Entity.MachineSectionId;
        purchaseRequest.ApplicantUserId = SessionHandler.CurrentSession.UserId;
        purchaseRequest.StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");
        purchaseRequest.PurchaseOrderReasonId = HeaderModel.Entity.PurchaseOrderReasonId;
        // The supplier lookup uses its own short-lived context, disposed at the end of the method,
        // instead of the shared one.
        using var newDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        var supplier = newDbContext.Suppliers.FirstOrDefault(x => x.Id == HeaderModel.Entity.SupplierId);
        // A new entity has no delivery date yet, so it becomes today plus the supplier lead time.
        // Example: lead time 7 gives a date 7 days from today. With no supplier the date is today.
        purchaseRequest.DeliveryDate = purchaseRequest.DeliveryDate ?? DateTime.Today.AddDays(supplier?.LeadTime ?? 0);
        return purchaseRequest;
    }

    private bool CanDelete(PurchaseRequestCollectionItemViewModel purchaseRequestCollectionItemViewModel)
    {
        if (purchaseRequestCollectionItemViewModel == null)
        {
            return false;
        }

        // Rows that are opened in view cannot be removed from the batch.
        return !purchaseRequestCollectionItemViewModel.IsOpenedInView;
    }

    private void Delete(PurchaseRequestCollectionItemViewModel purchaseRequestCollectionItemViewModel)
    {
        // The row is always dropped from the list. The entity is only removed from the context
        // when the context tracks it, so a row added with Add and never saved just disappears. A
        // tracked row is marked deleted, and that deletion is written by the next SaveChanges in
        // Save.
        PurchaseRequests.Remove(purchaseRequestCollectionItemViewModel);
        if (DbContext.Entry<PurchaseRequest>(purchaseRequestCollectionItemViewModel.Model.Entity).State != EntityState.Detached)
        {
            DbContext.PurchaseRequests.Remove(purchaseRequestCollectionItemViewModel.Model.Entity);
        }
    }

    private bool CanSave(object param)
    {
        return Validate();
    }

    /// <summary>
    /// Commits the whole batch, then closes the window. New rows are attached and numbered before
    /// the single SaveChanges call, and their after-save step runs only once that call succeeds.
    /// </summary>
    private void Save(object param)
    {
        // Takes the hash from the first row that has one. Rows added in this window get it below,
        // so they load together with the rest next time.
        var sessionHash = PurchaseRequests.Where(x => x.Model.Entity.SessionHash != null).Select(x => x.Model.Entity.SessionHash).FirstOrDefault();
        var insertedItems = new List<PurchaseRequestCollectionItemViewModel>();
        foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
        {
            if (string.IsNullOrWhiteSpace(purchaseRequestCollectionItemViewModel.Model.Entity.SessionHash))
            {
                purchaseRequestCollectionItemViewModel.Model.Entity.SessionHash = sessionHash;
            }
            // A detached entity was created by Add and has never been saved. It is attached,
            // numbered and remembered for the after-save step.
            if (DbContext.Entry<PurchaseRequest>(purchaseRequestCollectionItemViewModel.Model.Entity).State == EntityState.Detached)
            {
                DbContext.PurchaseRequests.Add(purchaseRequestCollectionItemViewModel.Model.Entity);
                purchaseRequestCollectionItemViewModel.Model.SetDocumentNumber();
                insertedItems.Add(purchaseRequestCollectionItemViewModel);
            }
        }

        var changes = DbContext.SaveChanges(); // changes = -1 means that an error occurred during the save operation
        // On failure the window stays open with its pending edits and a notification is shown.
        // AfterSaveWhenNew is skipped.
        if (changes == -1)
        {
            NotificationAlertManager.Send("ERROR", Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error);
            return;
        }

        foreach (var purchaseRequestCollectionItemViewModel in insertedItems)
        {
            // Runs only for rows inserted in this save, after SaveChanges has given them their
            // ids.
            purchaseRequestCollectionItemViewModel.Model.AfterSaveWhenNew(DbContext);
        }

        Window.Close();
    }

    public virtual void OpenAttachments(PurchaseRequestCollectionItemViewModel purchaseRequestCollectionItemViewModel)
    {
        // Opens a dialog bound to the row's own attachments data context. The dialog title comes
        // from the resource lookup.
        var attachmentsWindow = new AttachmentsWindow(purchaseRequestCollectionItemViewModel.AttachmentsViewModelDataContext);
        WindowsManager.OpenWindowDialogNoDispose(attachmentsWindow, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
    }

    public virtual bool CanOpenAttachments(PurchaseRequestCollectionItemViewModel purchaseRequestCollectionItemViewModel)
    {
        if (purchaseRequestCollectionItemViewModel == null)
        {
            return false;
        }
        // Enabled only when the row's model reports support for attachments.
        return purchaseRequestCollectionItemViewModel.Model.AreAttachmentsSupported;
    }

    public virtual bool CanOpenNotes(PurchaseRequestCollectionItemViewModel purchaseRequestCollectionItemViewModel)
    {
        if (purchaseRequestCollectionItemViewModel == null)
        {
            return false;
        }
        return purchaseRequestCollectionItemViewModel.Model.AreNotesSupported;
    }

    public virtual void OpenNotes(PurchaseRequestCollectionItemViewModel purchaseRequestCollectionItemViewModel)
    {
        var notesWindow = new NotesWindow(purchaseRequestCollectionItemViewModel.NotesViewModelDataContext);
        WindowsManager.OpenWindowDialogNoDispose(notesWindow, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
    }

    public virtual bool CanOpenAdditionalFields(PurchaseRequestCollectionItemViewModel purchaseRequestCollectionItemViewModel)
    {
        if (purchaseRequestCollectionItemViewModel == null)
        {
            return false;
        }
        return purchaseRequestCollectionItemViewModel.Model.AreAdditionalFieldsSupported;
    }

    public virtual void OpenAdditionalFields(PurchaseRequestCollectionItemViewModel purchaseRequestCollectionItemViewModel)
    {
        // Uses the additional field sets of the row's own DbContext and the row's model, so the
        // edits apply to that request only.
        var additionalFieldsViewModel = new AdditionalFieldsViewModel<PurchaseRequest, PurchaseRequestModel>(purchaseRequestCollectionItemViewModel.DbContext.AdditionalFieldDefinitions, purchaseRequestCollectionItemViewModel.DbContext.AdditionalFields, purchaseRequestCollectionItemViewModel.Model);
        var additionalFieldsWindow = new AdditionalFieldsWindow(additionalFieldsViewModel);
        WindowsManager.OpenWindowDialog(additionalFieldsWindow, Window, Resources.AdditionalFields_InlineEditableList_Title_Label);
    }

    public bool CanOpenProductStock(int productId)
    {
        // The int is cast to int? only to reach IsNullOrZero. An int can never be null, so in
        // practice this only rejects 0.
        return !((int?)productId).IsNullOrZero();
    }

    public void OpenProductStock(int productId)
    {
        ProductStocksViewListViewModel.OpenViewWindow(productId);
    }

    /// <summary>
    /// True once any non-deleted product transaction row points to any request in the batch.
    /// Computed once and cached in _hasConsumedCreated.
    /// </summary>
    private bool? HasConsumedCreated
    {
        get
        {
            if (_hasConsumedCreated == null)
            {
                var purchaseRequestsIds = PurchaseRequests.Select(x => x.Model.Entity.Id).ToList();
                _hasConsumedCreated = DbContext.ProductTransactionRows.Any(x => !x.IsDeleted && purchaseRequestsIds.Contains(x.PurchaseRequestId ?? 0));
            }
            return _hasConsumedCreated;
        }
    }

    public bool IsCreatingConsume
    {
        get { return _isCreatingConsume; }
        set {
            _isCreatingConsume = value;
            NotifyPropertyChanged("IsCreatingConsume");
        }
    }

    /// <summary>
    /// All four rules must hold. The view must be in consume mode, a consume transaction type code
    /// must be configured, and every row must have a deposit without both its deposit and its
    /// product group being UDC-handled. Finally, no consume transaction may exist yet for the
    /// batch.
    /// </summary>
    private bool CanCreateConsume()
    {
        if (!IsConsume)
        {
            return false;
        }
        if (string.IsNullOrWhiteSpace(PurchaseRequestModel.ConsumeTransactionTypeCode))
        {
            return false;
        }
        if (PurchaseRequests.Any(x => !x.Model.Entity.DepositId.HasValue || (x.Model.Deposit.IsUdcHandled && x.Model.Product.ProductGroup.IsUdcHandled)))
        {
            return false;
        }
        return !HasConsumedCreated.Value;
    }

    /// <summary>
    /// Builds one consume transaction from all row ids and opens it maximized for editing. The
    /// re-entry guard stops a second click from starting another build while IsCreatingConsume is
    /// true.
    /// </summary>
    private async Task CreateConsume()
    {
        if (IsCreatingConsume)
        {
            return;
        }

        System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => {
            IsCreatingConsume = true;
        });
        var productTransaction = PurchaseRequestModel.CreateConsumeProductTransaction(PurchaseRequests.Select(x => x.Model.Entity.Id).ToList(), DbContext);
        // A null transaction means creation failed. The guard flag is cleared and an error
        // notification is shown.
        if (productTransaction == null)
        {
            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => {
                IsCreatingConsume = false;
            });
            NotificationAlertManager.Send(string.Empty, Resources.Default_Notifications_ErrorSaving_Text, NotificationType.Error);
            return;
        }
        var productTransactionView = new DynaTransformationProductTransactionAdd(null, productTransaction, DbContext);
        var productTransactionWindow = new AddWindow(productTransactionView)
        {
            WindowState = WindowState.Maximized,
            SizeToContent = SizeToContent.Manual,
        };
        // The close callback drops the cache and queries again. If a consume transaction now
        // exists, this batch window closes too, since CanCreateConsume would now stay false. The
        // closing handler runs first and may cancel the close.
        WindowsManager.OpenWindow(productTransactionWindow, PurchaseRequestModel.ConsumeTransactionType.Description, () =>
        {
            _hasConsumedCreated = null;
            if (HasConsumedCreated.Value)
            {
                Window.Close();
            }
        }, _onAddClosing);
        System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => {
            IsCreatingConsume = false;
        });
    }

    /// <summary>
    /// Decides whether the consume add window may close. It closes freely when the transaction
    /// never got an id or was saved. Otherwise it cancels the close and, when the transaction has
    /// no later movements, offers to delete it and close.
    /// </summary>
    private async void _onAddClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        var window = sender as AddWindow;
        var transformationProductTransactionAddViewModel = window.DataContext as DynaTransformationProductTransactionAddViewModel;
        if (((int?)transformationProductTransactionAddViewModel.Model.Entity.Id).IsNullOrZero() || transformationProductTransactionAddViewModel.IsSaved)
        {
            return;
        }
        // Set before the first await, because the window reads Cancel as soon as this handler
        // returns from its synchronous part.
        e.Cancel = true;
        if (!ProductTransactionHelpers.HasLaterMovements(transformationProductTransactionAddViewModel.Model.Entity.Id))
        {
            var confirmationMetroDialogSettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
            };
            var confirmationResult = await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Messages.CancelAdd.Label"), "", MessageDialogStyle.AffirmativeAndNegative, confirmationMetroDialogSettings);
            if (confirmationResult == MessageDialogResult.Affirmative)
            {
                // After the delete both closing handlers are detached, so the Close below does not
                // run this check again or reach the window's own closing logic.
                transformationProductTransactionAddViewModel.Model.Delete(DbContext);
                window.Closing -= _onAddClosing;
                window.Closing -= window.DynaWindow_Closing;
                window.Close();
            }
        }
        else
        {
            // Later movements exist, so the transaction cannot be deleted here. The user only gets
            // a message, and the window stays open.
            var deleteMetroDialogSettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Close.Button.Text")
            };
            var confirmationResult = await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Tooltips.DeleteDisabled.Text"), App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text"), MessageDialogStyle.Affirmative, deleteMetroDialogSettings);
        }
    }

    /// <summary>
    /// True for an empty batch. It returns false as soon as one row fails CanCreatePurchaseOrder,
    /// and always false in consume mode.
    /// </summary>
    private bool CanQueuePurchaseOrders()
    {
        if (IsConsume)
        {
            return false;
        }

        foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
        {
            var canQueuePo = PurchaseRequestModel.CanCreatePurchaseOrder(purchaseRequestCollectionItemViewModel.Model.Entity.Id);
            if (!canQueuePo)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Lets the user pick an existing purchase order that matches the header's supplier and terms,
    /// then adds the whole batch to that order.
    /// </summary>
    private async void QueuePurchaseOrders()
    {
        var poSearchViewModel = new PurchaseOrdersSearchListViewModel(Window);
        poSearchViewModel.SearchListWindow = poSearchViewModel.GetSearchListWindow();

        // The values are copied into locals so the filter expressions capture plain ints. A null
        // header field becomes 0, so the filter then only matches orders whose field equals 0.
        var firstSupplierId = HeaderModel.Entity.SupplierId.GetValueOrDefault();
        var firstPaymentMethodId = HeaderModel.Entity.PaymentMethodId.GetValueOrDefault();
        var firstTransportTypeId = HeaderModel.Entity.TransportTypeId.GetValueOrDefault();
        var firstCarriageTypeId = HeaderModel.Entity.CarriageTypeId.GetValueOrDefault();
        var firstDeadlineId = HeaderModel.Entity.DeadlineId.GetValueOrDefault();
        var firstCurrencyId = HeaderModel.Entity.CurrencyId.GetValueOrDefault();
        var firstDepositId = HeaderModel.Entity.DepositId.GetValueOrDefault();

        poSearchViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SupplierId == firstSupplierId);
        poSearchViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.PaymentMethodId == firstPaymentMethodId);
        poSearchViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.TransportTypeId == firstTransportTypeId);
        poSearchViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CarriageTypeId == firstCarriageTypeId);
        poSearchViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.DeadlineId == firstDeadlineId);
        poSearchViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CurrencyId == firstCurrencyId);
        poSearchViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.DepositId == firstDepositId);
        // Applies the default filters before the window opens, so the user only sees matching
        // orders.
        poSearchViewModel.Filter();

        WindowsManager.OpenWindowDialog(poSearchViewModel.SearchListWindow, Window, App.Resources.GetByKey("Entities.Requirements.Properties.QueuePurchaseOrders.Label"), () => {
            // If the dialog closes with no selection, nothing is queued.
            var purchaseOrder = poSearchViewModel.SelectedModel?.Entity;
            if (purchaseOrder != null)
            {
                // Both branches of the reason check run the same two steps: queue the batch onto
                // the selected order, then open that order's edit window maximized.
                if (purchaseOrder.PurchaseOrderReason.IsSubcontractorWork)
                {
                    PurchaseRequestModel.CreateOrQueuePurchaseOrders(PurchaseRequests.Select(x => x.Model.Entity.Id).ToList(), DbContext, purchaseOrder.Id);
                    WindowsManager.OpenWindow(new EditWindow(new PurchaseOrderEdit(null, purchaseOrder.Id, true)) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "PurchaseOrders.PurchaseOrderEdit.Title.Label");
                }
                else
                {
                    PurchaseRequestModel.CreateOrQueuePurchaseOrders(PurchaseRequests.Select(x => x.Model.Entity.Id).ToList(), DbContext, purchaseOrder.Id);
                    WindowsManager.OpenWindow(new EditWindow(new PurchaseOrderEdit(null, purchaseOrder.Id, true)) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "PurchaseOrders.PurchaseOrderEdit.Title.Label");
                }
            }
        });
    }

    private bool CanCreatePurchaseOrders()
    {
        if (IsConsume)
        {
            return false;
        }

        foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
        {
            var canQueuePo = PurchaseRequestModel.CanCreatePurchaseOrder(purchaseRequestCollectionItemViewModel.Model.Entity.Id);
            if (!canQueuePo)
            {
                return false;
            }
        }

        return true;
    }

    private void CreatePurchaseOrders()
    {
        // Creates new purchase orders from the whole batch. The result holds the ids of the orders
        // created; an empty result is reported as a save error.
        var createdPurchaseOrdersIds = PurchaseRequestModel.CreateOrQueuePurchaseOrders(PurchaseRequests.Select(x => x.Model.Entity.Id).ToList(), DbContext);
        if (createdPurchaseOrdersIds.Any())
        {
            NotificationAlertManager.Send("", "Ordini a Fornitore Creati", NotificationType.Success);
            foreach (var purchaseOrderId in createdPurchaseOrdersIds)
            {
                // When the send flag in AppSettings is on, each created order can be emailed
                // straight away. This is offered only when the supplier has a non-deleted address
                // book with an address of the supplier send type.
                if (AppSettings.GetValue<bool>("Webord.IsWebordEnabled"))
                {
                    try
                    {
                        var erpPurchaseOrder = DbContext.PurchaseOrders.FirstOrDefault(x => x.Id == purchaseOrderId);

                        if (erpPurchaseOrder != null)
                        {
                            // The supplier is read without tracking from a separate context that
                            // stays open for the email address query below.
                            using var fetchSupplierDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                            var supplier = fetchSupplierDbContext.Suppliers.Include($"{nameof(Supplier.AddressBooks)}.{nameof(AddressBook.AddressBookDetails)}").AsNoTracking().FirstOrDefault(x => x.Id == erpPurchaseOrder.SupplierId);
                            if (supplier.AddressBooks.Where(x => !x.IsDeleted).SelectMany(x => x.AddressBookDetails).Any(x => x.AddressTypeId == AddressBookModel.SupplierWebordTypeId))
                                switch (System.Windows.MessageBox.Show("SEND IT THROUGH EMAIL?", "", MessageBoxButton.YesNo))
                                {
                                    case MessageBoxResult.Yes:
                                        {
                                            // The outcome of the send is shown in the main
                                            // snackbar. Any exception inside the surrounding try
                                            // is caught with no further action, so the edit window
                                            // below still opens for the order.
                                            if (global::DynaConnect.Output.DynaOrdOutput.SendEmail(erpPurchaseOrder.Id, EmailModel.QueryAddressBooks(x => x.AddressBook.SupplierId == erpPurchaseOrder.SupplierId, AddressBookModel.SupplierWebordTypeId, AddressBookModel.EmailTypeId, fetchSupplierDbContext), ConfigurationManager.ConnectionStrings["Mongo"]?.ConnectionString))
                                            {
                                                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Success.Label", ""));
                                            }
                                            else
                                            {
                                                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Error.Label", ""));
                                            }
                                            break;
                                        }
                                    case MessageBoxResult.No:
                                        break;
                                }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // One maximized edit window opens for each created order, so three orders open
                // three windows.
                WindowsManager.OpenWindow(new EditWindow(new PurchaseOrderEdit(null, purchaseOrderId, true)) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "PurchaseOrders.PurchaseOrderEdit.Title.Label");
            }
        }
        else
        {
            NotificationAlertManager.Send("ERROR", Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error);
        }
    }

    /// <summary>
    /// Same rule as for orders, but checked with CanCreatePurchaseQuote. It is true for an empty
    /// batch and false in consume mode.
    /// </summary>
    private bool CanQueuePurchaseQuotes()
    {
        if (IsConsume)
        {
            return false;
        }

        foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
        {
            var canQueuePo = PurchaseRequestModel.CanCreatePurchaseQuote(purchaseRequestCollectionItemViewModel.Model.Entity.Id);
            if (!canQueuePo)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Lets the user pick an existing quote for the header supplier, adds the batch to it, then
    /// opens the quote's edit dialog.
    /// </summary>
    private async void QueuePurchaseQuotes()
    {
        var pqSearchViewModel = new PurchaseQuotesSearchListViewModel(Window);
        var supplierId = HeaderModel.Entity.SupplierId.GetValueOrDefault();
        pqSearchViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SupplierId == supplierId);
        var purchaseQuoteId = await pqSearchViewModel.SelectItem();

        // A null or zero id means the selection was cancelled.
        if (((int?)purchaseQuoteId).IsNullOrZero())
        {
            return;
        }

        var erpPurchaseQuote = DbContext.PurchaseQuotes.Where(x => x.Id == purchaseQuoteId).First();
        PurchaseRequestModel.CreateOrQueuePurchaseQuotes(PurchaseRequests.Select(x => x.Model.Entity.Id).ToList(), DbContext, erpPurchaseQuote.Id);
        WindowsManager.OpenWindowDialog(new EditWindow(new PurchaseQuoteEdit(null, erpPurchaseQuote.Id)) { WindowStartupLocation = WindowStartupLocation.CenterScreen, SizeToContent = SizeToContent.Manual }, Window, "PurchaseQuotes.PurchaseQuoteEdit.Title.Label");
    }

    private bool CanCreatePurchaseQuotes()
    {
        if (IsConsume)
        {
            return false;
        }

        foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
        {
            var canQueuePo = PurchaseRequestModel.CanCreatePurchaseQuote(purchaseRequestCollectionItemViewModel.Model.Entity.Id);
            if (!canQueuePo)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Creates new quotes from the whole batch and opens an add dialog over this window for each
    /// quote created. If none are created, an error message goes to the snackbar.
    /// </summary>
    private async void CreatePurchaseQuotes()
    {
        var createdPurchaseQuotes = PurchaseRequestModel.CreateOrQueuePurchaseQuotes(PurchaseRequests.Select(x => x.Model.Entity.Id).ToList(), DbContext);
        if (createdPurchaseQuotes.Any())
        {
            MainWindow.Snackbar.MessageQueue.Enqueue("Offerte a Fornitore Create");
            foreach (var createdPq in createdPurchaseQuotes)
            {
                // Each quote model is disposed at the end of its loop pass, after its dialog call
                // returns.
                using var erpPurchaseQuoteModel = new PurchaseQuoteModel(createdPq);
                WindowsManager.OpenWindowDialog(new AddWindow(new PurchaseQuoteAdd(null, erpPurchaseQuoteModel)) { WindowStartupLocation = WindowStartupLocation.CenterScreen, SizeToContent = SizeToContent.Manual }, Window, "PurchaseQuotes.PurchaseQuoteAdd.Title.Label");
            }
        }
        else
        {
            MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella creazione degli Offerte a Fornitore");
        }
    }

    public bool CanExportGroupedPdf()
    {
        // Enabled only when the grouped body template file exists under the client PDF templates
        // path.
        return ZlpIOHelper.FileExists(ERP.Domain.Components.Exporter.DynaAssetsManager.GetClientPdfTemplatesPath() + "\\Purchaserequest\\Model\\Body.xml");
    }

    public async Task ExportGroupedPdf()
    {
        await Task.Delay(200);
        var purchaseRequests = this.PurchaseRequests.Select(x => x.Model).ToList();
        // Exports every row's model. The owner is this window, or the application main window when
        // this view model has none.
        var results = await ERP.Core.ViewModels.PurchaseRequestsView.PurchaseRequestsViewListViewModel.Export(purchaseRequests, DbContext, Window != null ? Window : (System.Windows.Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow), false);
        if (results.Any())
        {
            // Only the first returned path is opened, through Process.Start. Any other results are
            // left unopened.
            System.Diagnostics.Process.Start(results.First());
        }
    }

    /// <summary>
    /// Builds both validators on first use and runs both on this view model. Only error results
    /// decide the return value; warnings are published for display but do not block saving.
    /// </summary>
    public bool Validate()
    {
        if (Validator == null)
        {
            Validator = new PurchaseRequestBulkEditValidator();
        }
        if (WarningValidator == null)
        {
            WarningValidator = new PurchaseRequestBulkEditWarningValidator();
        }
        var results = Validator.Validate(this);
        var warningResults = WarningValidator.Validate(this);
        Errors = results.Errors;
        Warnings = warningResults.Errors;
        return results.IsValid;
    }

    #region IDisposable Support

    private bool disposedValue; // To detect redundant calls

    /// <summary>
    /// The base class is disposed first. The guard makes repeated calls harmless, and managed
    /// cleanup runs only when disposing is true. That cleanup disposes the supplier search, drops
    /// the save and delete commands and disposes every row.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (!disposedValue)
        {
            if (disposing)
            {
                SuppliersSearchListViewModel.Dispose();
                _saveCommand = null;
                _deleteCommand = null;
                foreach (var item in PurchaseRequests)
                {
                    item.Dispose();
                }
            }

            disposedValue = true;
        }
    }

    #endregion IDisposable Support
}
