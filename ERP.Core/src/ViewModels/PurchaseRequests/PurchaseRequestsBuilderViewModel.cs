/*
 * Drives a window where the user enters shared header values once and builds one or more purchase
 * or consumption requests from them. The header lives on a separate PurchaseRequestModel. Each
 * header setter writes the value there, copies it onto every item's entity, then raises change
 * notification, and _buildPurchaseRequest seeds new items from the header's current values.
 * Combo-box lookups load lazily from records not flagged deleted and are cached; machine sections
 * are the one list that is reset, when the machine changes. A periodic validation tick re-queries
 * the commands, so CanSave keeps running both validators and refreshing Errors and Warnings. Save
 * stamps all items with one shared hash string, adds untracked entities to the inherited context,
 * saves once and closes the window on success.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Deadlines;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.PurchaseRequests
{
    /// <summary>
    /// Relies on Window, DbContext, CanDispose, NotifyPropertyChanged and OnValidationTickElapsed
    /// from BaseViewModel.
    /// </summary>
    public class PurchaseRequestsBuilderViewModel : BaseViewModel
    {
        /// <summary>
        /// Each item wraps its own PurchaseRequest entity and shares this view model's Window and
        /// DbContext, so Save can push every item through the one context.
        /// </summary>
        ObservableCollection<PurchaseRequestCollectionItemViewModel> _purchaseRequests;
        public ObservableCollection<PurchaseRequestCollectionItemViewModel> PurchaseRequests
        {
            get
            {
                // On first read the list starts with one request seeded from the header as it is
                // at that moment. The window therefore opens with a row, and Save's First() has an
                // item unless the user deletes them all.
                if (_purchaseRequests == null)
                {
                    _purchaseRequests = new ObservableCollection<PurchaseRequestCollectionItemViewModel>
                    {
                        new PurchaseRequestCollectionItemViewModel(new PurchaseRequestModel(_buildPurchaseRequest()), Window, DbContext)
                    };
                }

                return _purchaseRequests;
            }
        }

        /// <summary>
        /// The header entity is a template only. Save adds the items to the context, not this
        /// entity.
        /// </summary>
        PurchaseRequestModel _headerModel;
        public PurchaseRequestModel HeaderModel
        {
            get
            {
                if (_headerModel == null)
                {
                    // This lazy getter reads IsConsume, so IsConsume must be set before the first
                    // access. The constructor sets it first and then sets Type again explicitly.
                    _headerModel = new PurchaseRequestModel(new PurchaseRequest
                    {
                        Type = IsConsume ? PurchaseRequestType.Consumption : PurchaseRequestType.PurchaseRequest
                    });
                }

                return _headerModel;
            }
        }

        public int? SupplierId
        {
            get => HeaderModel.Entity.SupplierId;
            set
            {
                // Lead time of the supplier being replaced, read before the header changes. It
                // falls back to 0 when no supplier is set or the id matches no supplier.
                var oldLeadTime = HeaderModel.Entity.SupplierId != null ? DbContext.Suppliers.Where(x => x.Id == HeaderModel.Entity.SupplierId).FirstOrDefault()?.LeadTime ?? 0 : 0;

                // This goes through the model's SupplierId property rather than the entity. The
                // lead-time read on the next line and the copy loop both read
                // HeaderModel.Entity.SupplierId afterwards.
                HeaderModel.SupplierId = value;

                var newLeadTime = HeaderModel.Entity.SupplierId != null ? DbContext.Suppliers.Where(x => x.Id == HeaderModel.Entity.SupplierId).FirstOrDefault()?.LeadTime ?? 0 : 0;

                // A supplier change re-copies every listed header field to each item, not just the
                // supplier, so all rows end up matching the header again.
                foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
                {
                    purchaseRequestCollectionItemViewModel.Model.Entity.SupplierId = HeaderModel.SupplierId;
                    purchaseRequestCollectionItemViewModel.Model.Entity.DepositId = HeaderModel.Entity.DepositId;
                    purchaseRequestCollectionItemViewModel.Model.Entity.PaymentMethodId = HeaderModel.Entity.PaymentMethodId;
                    purchaseRequestCollectionItemViewModel.Model.Entity.TransportTypeId = HeaderModel.Entity.TransportTypeId;
                    purchaseRequestCollectionItemViewModel.Model.Entity.CarriageTypeId = HeaderModel.Entity.CarriageTypeId;
                    purchaseRequestCollectionItemViewModel.Model.Entity.DeadlineId = HeaderModel.Entity.DeadlineId;
                    purchaseRequestCollectionItemViewModel.Model.Entity.CurrencyId = HeaderModel.Entity.CurrencyId;
                    purchaseRequestCollectionItemViewModel.Model.Entity.ExchangeRateValue = HeaderModel.Entity.ExchangeRateValue;

                    if (purchaseRequestCollectionItemViewModel.Model.Entity.DeliveryDate != null)
                    {
                        // The existing date is shifted by the lead-time difference rather than
                        // recomputed from today, so a date the user moved keeps its offset.
                        // Example: old lead time 5 and new lead time 12 turn a date 10 days from
                        // now into one 17 days from now. Null dates stay null.
                        purchaseRequestCollectionItemViewModel.Model.Entity.DeliveryDate = ((DateTime)purchaseRequestCollectionItemViewModel.Model.Entity.DeliveryDate).AddDays(oldLeadTime * -1).AddDays(newLeadTime);
                    }
                }

                // The loop wrote the other fields straight to the entities and bypassed their
                // setters, so each bound header property is raised here by hand.
                NotifyPropertyChanged(nameof(PaymentMethodId));
                NotifyPropertyChanged(nameof(DepositId));
                NotifyPropertyChanged(nameof(TransportTypeId));
                NotifyPropertyChanged(nameof(CarriageTypeId));
                NotifyPropertyChanged(nameof(DeadlineId));
                NotifyPropertyChanged(nameof(CurrencyId));
                NotifyPropertyChanged(nameof(SupplierId));
                NotifyPropertyChanged(nameof(DeliveryDate));
            }
        }

        public int? PaymentMethodId
        {
            get => HeaderModel.Entity.PaymentMethodId;
            set
            {
                // The remaining header fields follow the same pattern: write the header entity,
                // copy the value to every item's entity, then notify.
                HeaderModel.Entity.PaymentMethodId = value;

                foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
                {
                    purchaseRequestCollectionItemViewModel.Model.Entity.PaymentMethodId = HeaderModel.Entity.PaymentMethodId;
                }

                NotifyPropertyChanged();
            }
        }

        public DateTime? DeliveryDate
        {
            get => HeaderModel.Entity.DeliveryDate;
            set
            {
                // This overwrites each item's date, including dates that an earlier supplier
                // change shifted by lead time.
                HeaderModel.Entity.DeliveryDate = value;

                foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
                {
                    purchaseRequestCollectionItemViewModel.Model.Entity.DeliveryDate = HeaderModel.Entity.DeliveryDate;
                }

                NotifyPropertyChanged();
                // SupplierId is raised as well, so bindings on it re-read after a date change.
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? TransportTypeId
        {
            get => HeaderModel.Entity.TransportTypeId;
            set
            {
                HeaderModel.Entity.TransportTypeId = value;

                foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
                {
                    purchaseRequestCollectionItemViewModel.Model.Entity.TransportTypeId = HeaderModel.Entity.TransportTypeId;
                }

                NotifyPropertyChanged();
            }
        }

        public int? CarriageTypeId
        {
            get => HeaderModel.Entity.CarriageTypeId;
            set
            {
                HeaderModel.Entity.CarriageTypeId = value;

                foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
                {
                    purchaseRequestCollectionItemViewModel.Model.Entity.CarriageTypeId = HeaderModel.Entity.CarriageTypeId;
                }

                NotifyPropertyChanged();
            }
        }

        public int? DeadlineId
        {
            get => HeaderModel.Entity.DeadlineId;
            set
            {
                HeaderModel.Entity.DeadlineId = value;

                foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
                {
                    purchaseRequestCollectionItemViewModel.Model.Entity.DeadlineId = HeaderModel.Entity.DeadlineId;
                }

                NotifyPropertyChanged();
            }
        }

        public int? CurrencyId
        {
            get => HeaderModel.Entity.CurrencyId;
            set
            {
                // Currency goes through the model's CurrencyId property on both the header and
                // each item. Most of the other fields write the entity directly, so any logic the
                // model attaches to a currency change runs for every item.
                HeaderModel.CurrencyId = value;

                foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
                {
                    purchaseRequestCollectionItemViewModel.Model.CurrencyId = HeaderModel.Entity.CurrencyId;
                }

                NotifyPropertyChanged();
            }
        }

        public int? DepositId
        {
            get => HeaderModel.Entity.DepositId;
            set
            {
                HeaderModel.Entity.DepositId = value;

                foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
                {
                    purchaseRequestCollectionItemViewModel.Model.Entity.DepositId = HeaderModel.Entity.DepositId;
                }

                NotifyPropertyChanged();
            }
        }

        public int? MachineId
        {
            get => HeaderModel.Entity.MachineId;
            set
            {
                HeaderModel.Entity.MachineId = value;

                foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
                {
                    purchaseRequestCollectionItemViewModel.Model.Entity.MachineId = HeaderModel.Entity.MachineId;
                }

                // A machine change clears the section through its setter, which also clears it on
                // each item. It then drops the cached section list so the next read loads sections
                // for the new machine.
                NotifyPropertyChanged();
                MachineSectionId = null;
                _machineSectionsComboItems = null;
                NotifyPropertyChanged(nameof(MachineSectionsComboItems));
            }
        }

        public int? MachineSectionId
        {
            get => HeaderModel.Entity.MachineSectionId;
            set
            {
                HeaderModel.Entity.MachineSectionId = value;

                foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
                {
                    purchaseRequestCollectionItemViewModel.Model.Entity.MachineSectionId = HeaderModel.Entity.MachineSectionId;
                }

                NotifyPropertyChanged();
            }
        }

        public int? PurchaseOrderReasonId
        {
            get => HeaderModel.Entity.PurchaseOrderReasonId;
            set
            {
                HeaderModel.Entity.PurchaseOrderReasonId = value;

                foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
                {
                    purchaseRequestCollectionItemViewModel.Model.Entity.PurchaseOrderReasonId = HeaderModel.Entity.PurchaseOrderReasonId;
                }

                NotifyPropertyChanged();
            }
        }

        public Currency _systemCurrency;
        public Currency SystemCurrency
        {
            get
            {
                // Loaded once from CurrencyModel.GetDefaultCurrency and kept in the field for
                // later reads.
                _systemCurrency ??= CurrencyModel.GetDefaultCurrency();

                return _systemCurrency;
            }
        }

        Dictionary<int, string> _purchaseOrderReasonComboItems;
        public Dictionary<int, string> PurchaseOrderReasonComboItems
        {
            get
            {
                // This is the pattern shared by the combo lists: built on first read from records
                // not flagged deleted, keyed by id, and kept for the view model's life.
                // ToDictionary throws if two records share an id.
                if (_purchaseOrderReasonComboItems == null)
                {
                    using var purchaseOrderReasonModel = new PurchaseOrderReasonModel();

                    _purchaseOrderReasonComboItems = purchaseOrderReasonModel.GetEntities(x => x.IsDeleted == false).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                }

                return _purchaseOrderReasonComboItems;
            }
        }

        Dictionary<int, string> _machineComboItems;
        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    using var machineModel = new MachineModel();

                    // The label joins code and description. For example, code "M1" with
                    // description "Press" gives "M1 - Press".
                    _machineComboItems = machineModel.GetEntities(x => x.IsDeleted == false).Select(x => new { x.Id, Name = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Name);
                }

                return _machineComboItems;
            }
        }

        Dictionary<int, string> _machineSectionsComboItems;
        public Dictionary<int, string> MachineSectionsComboItems
        {
            get
            {
                if (_machineSectionsComboItems == null)
                {
                    using var machineSectionModel = new MachineSectionModel();

                    // Filtered by the header's current MachineId. The MachineId setter nulls this
                    // cache so the filter is applied again after a machine change.
                    _machineSectionsComboItems = machineSectionModel.GetEntities(x => x.IsDeleted == false && x.MachineId == MachineId).Select(x => new { x.Id, x.Name }).ToDictionary(x => x.Id, x => x.Name);
                }

                return _machineSectionsComboItems;
            }
        }


        Dictionary<int, string> _paymentMethodComboItems;
        public Dictionary<int, string> PaymentMethodComboItems
        {
            get
            {
                if (_paymentMethodComboItems == null)
                {
                    using var paymentMethodModel = new PaymentMethodModel();

                    _paymentMethodComboItems = paymentMethodModel.GetEntities(x => x.IsDeleted == false).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                }

                return _paymentMethodComboItems;
            }
        }

        Dictionary<int, string> _carriageTypeComboItems;
        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                if (_carriageTypeComboItems == null)
                {
                    using var carriageTypeModel = new CarriageTypeModel();

                    _carriageTypeComboItems = carriageTypeModel.GetEntities(x => x.IsDeleted == false).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                }

                return _carriageTypeComboItems;
            }
        }

        Dictionary<int, string> _transportTypeComboItems;
        public Dictionary<int, string> TransportTypeComboItems
        {
            get
            {
                if (_transportTypeComboItems == null)
                {
                    using var transportTypeModel = new TransportTypeModel();

                    _transportTypeComboItems = transportTypeModel.GetEntities(x => x.IsDeleted == false).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                }

                return _transportTypeComboItems;
            }
        }

        Dictionary<int, string> _currencyComboItems;
        public Dictionary<int, string> CurrencyComboItems
        {
            get
            {
                if (_currencyComboItems == null)
                {
                    using var currencyModel = new CurrencyModel();

                    _currencyComboItems = currencyModel.GetEntities(x => x.IsDeleted == false).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                }

                return _currencyComboItems;
            }
        }

        Dictionary<int, string> _depositComboItems;
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using var depositModel = new DepositModel();

                    _depositComboItems = depositModel.GetEntities(x => x.IsDeleted == false).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                }

                return _depositComboItems;
            }
        }

        SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // Dispose disposes this search list, creating one first if it was never read.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;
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

        DelegateCommand _openAttachmentsCommand;
        public DelegateCommand OpenAttachmentsCommand
        {
            get
            {
                if (_openAttachmentsCommand == null)
                {
                    // Item commands receive the row as their parameter. A parameter that is not an
                    // item becomes null through "as", and the Can methods then return false.
                    _openAttachmentsCommand = new DelegateCommand(param => OpenAttachments(param as PurchaseRequestCollectionItemViewModel), param => CanOpenAttachments(param as PurchaseRequestCollectionItemViewModel));
                }

                return _openAttachmentsCommand;
            }
        }

        DelegateCommand _openAdditionalFieldsCommand;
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

        DelegateCommand _openNotesCommand;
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

        DelegateCommand _addCommand;
        public DelegateCommand AddCommand
        {
            get
            {
                // Add, delete and save commands are only built while CanDispose is false.
                // Otherwise the getter returns whatever the field holds, possibly null.
                if (_addCommand == null && !CanDispose)
                {
                    _addCommand = new DelegateCommand((param) => Add(param), param => CanAdd(param));
                }

                return _addCommand;
            }
        }

        DelegateCommand _deleteCommand;
        public DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null && !CanDispose)
                {
                    _deleteCommand = new DelegateCommand((param) => Delete(param as PurchaseRequestCollectionItemViewModel), param => CanDelete(param as PurchaseRequestCollectionItemViewModel));
                }

                return _deleteCommand;
            }
        }

        DelegateCommand _saveCommand;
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

        DelegateCommand _openProductStockCommand;
        public DelegateCommand OpenProductStockCommand
        {
            get
            {
                if (_openProductStockCommand == null)
                {
                    // The parameter is cast straight to int on execute. A null or non-int parameter
                    // disables the command.
                    _openProductStockCommand = new DelegateCommand(param => OpenProductStock((int)param), param => param is int productId && CanOpenProductStock(productId));
                }

                return _openProductStockCommand;
            }
        }

        /// <summary>
        /// Validate creates these lazily when unassigned, so a caller can set its own validators
        /// before the first validation.
        /// </summary>
        public AbstractValidator<PurchaseRequestsBuilderViewModel> Validator { get; set; }
        public AbstractValidator<PurchaseRequestsBuilderViewModel> WarningValidator { get; set; }

        private IEnumerable _errors;
        public IEnumerable Errors
        {
            get => _errors;
            set
            {
                _errors = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(HasErrors));
            }
        }

        /// <summary>
        /// True when the sequence has at least one element. MoveNext on a fresh enumerator checks
        /// this without counting the whole list.
        /// </summary>
        public bool HasErrors => _errors != null && _errors.GetEnumerator().MoveNext();


        private IEnumerable _warnings;
        public IEnumerable Warnings
        {
            get => _warnings;
            set
            {
                _warnings = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(HasWarnings));
            }
        }

        public bool HasWarnings => _warnings != null && _warnings.GetEnumerator().MoveNext();


        /// <summary>
        /// The HeaderModel getter also reads this flag when it first builds the header.
        /// </summary>
        public bool IsConsume { get; set; }

        public PurchaseRequestsBuilderViewModel(bool isConsume = false) : base(true)
        {
            // This short-lived context serves only the deposit lookup. It is separate from the
            // inherited DbContext that Save uses.
            using var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

            this.IsConsume = isConsume;
            // The default deposit is looked up by the code stored in app settings. If no deposit
            // has that code, DepositId stays null, and items created later copy whatever the
            // header holds.
            var depositCode = Domain.Components.AppSettings.GetValue("DepositInformations.PurchaseOrdersDepositCode");
            this.HeaderModel.Entity.DepositId = dbContext.Deposits.Where(x => x.Code == depositCode).FirstOrDefault()?.Id;
            this.HeaderModel.Entity.Type = isConsume ? PurchaseRequestType.Consumption : PurchaseRequestType.PurchaseRequest;
        }

        public override Task OnValidationTickElapsed()
        {
            // Each tick re-queries CanExecute on these commands. SaveCommand's query runs
            // Validate, so Errors and Warnings are refreshed on every tick as well.
            AddCommand.RaiseCanExecuteChanged();
            SaveCommand.RaiseCanExecuteChanged();
            OpenProductStockCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            OpenAttachmentsCommand.RaiseCanExecuteChanged();
            OpenAdditionalFieldsCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        bool CanAdd(object param)
        {
            return true;
        }

        void Add(object param)
        {
            // A new row copies the header's current values, so fields chosen before adding carry
            // over to it.
            this.PurchaseRequests.Add(new PurchaseRequestCollectionItemViewModel(new PurchaseRequestModel(_buildPurchaseRequest()), Window, DbContext));
        }

        PurchaseRequest _buildPurchaseRequest()
        {
            // Builds an untracked entity. Save later finds it in the Detached state and adds it to
            // DbContext.
            var newEntity = new ERP.Database.PurchaseRequest();

            newEntity.SupplierId = HeaderModel.SupplierId;
            newEntity.PaymentMethodId = HeaderModel.Entity.PaymentMethodId;
            newEntity.TransportTypeId = HeaderModel.Entity.TransportTypeId;
            newEntity.CarriageTypeId = HeaderModel.Entity.CarriageTypeId;
            newEntity.DeadlineId = HeaderModel.Entity.DeadlineId;
            newEntity.CurrencyId = HeaderModel.Entity.CurrencyId;
            newEntity.ExchangeRateValue = HeaderModel.Entity.ExchangeRateValue;
            newEntity.DepositId = HeaderModel.Entity.DepositId;
            newEntity.MachineId = HeaderModel.Entity.MachineId;
            newEntity.Type = HeaderModel.Entity.Type;
            newEntity.PurchaseOrderReasonId = HeaderModel.Entity.PurchaseOrderReasonId;
            newEntity.MachineSectionId = HeaderModel.Entity.MachineSectionId;
            // The applicant is the session's user, and the starting status id comes from app
            // settings.
            newEntity.ApplicantUserId = Domain.Components.SessionHandler.CurrentSession.UserId;
            newEntity.StatusId = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");

            // A separate context serves just the lead-time lookup and is disposed straight after.
            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The delivery date is today plus the supplier's lead time; for example, a lead
                // time of 7 gives a week from today. With no supplier, or a supplier id that
                // matches nothing, it is today. The SupplierId setter later shifts this base date.
                if (newEntity.SupplierId != null)
                {
                    newEntity.DeliveryDate = DateTime.Today.AddDays((dbContext.Suppliers.FirstOrDefault(x => x.Id == newEntity.SupplierId)?.LeadTime ?? 0));
                }
                else
                {
                    newEntity.DeliveryDate = DateTime.Today;
                }
            }

            return newEntity;
        }

        bool CanDelete(PurchaseRequestCollectionItemViewModel purchaseRequestCollectionItemViewModel)
        {
            if (purchaseRequestCollectionItemViewModel == null) return false;

            // A row that is currently opened in its own view cannot be removed.
            return !purchaseRequestCollectionItemViewModel.IsOpenedInView;
        }

        void Delete(PurchaseRequestCollectionItemViewModel purchaseRequestCollectionItemViewModel)
        {
            this.PurchaseRequests.Remove(purchaseRequestCollectionItemViewModel);
        }

        bool CanSave(object param)
        {
            // Every CanExecute query runs full validation, which also rewrites Errors and
            // Warnings.
            return Validate();
        }

        void Save(object param)
        {
            // The hash adds the user id (0 without a session), the hash of the current time and
            // the first item's supplier id (0 if unset). Int32.GetHashCode returns the value
            // itself. Example: user 3, time hash 1000 and supplier 7 give 1010, stored as "1010".
            // First() throws if the list is empty.
            var sessionHash = ((Domain.Components.SessionHandler.CurrentSession?.UserId ?? 0) + DateTime.Now.GetHashCode()) + (this.PurchaseRequests.First().Model.Entity.SupplierId ?? 0);
            var sessionHashString = sessionHash.GetHashCode().ToString();

            foreach (var purchaseRequestModel in PurchaseRequests)
            {
                // Every row saved in this call gets the same string, which ties them together as
                // one batch.
                purchaseRequestModel.Model.Entity.SessionHash = sessionHashString;

                // Only entities the context is not yet tracking are added and given a document
                // number. Rows it already tracks are saved with their current state.
                if (DbContext.Entry(purchaseRequestModel.Model.Entity).State == System.Data.Entity.EntityState.Detached)
                {
                    DbContext.PurchaseRequests.Add(purchaseRequestModel.Model.Entity);

                    purchaseRequestModel.Model.SetDocumentNumber();
                }
            }

            var saveResult = DbContext.SaveChanges();

            // A result of -1 is treated as failure. The user is notified, the window stays open,
            // and AfterSaveWhenNew is not run for any row.
            if (saveResult == -1)
            {
                Domain.Components.NotificationAlert.NotificationAlertManager.Send("ERROR", ERP.Core.Properties.Resources.Default_Messages_SaveError_Snackbar, Notification.Wpf.NotificationType.Error, "");
                return;
            }

            // Reached only after a successful save. Each row's post-save step receives the same
            // context that just saved it.
            foreach (var purchaseRequestModel in PurchaseRequests)
            {
                purchaseRequestModel.Model.AfterSaveWhenNew(DbContext);
            }

            Window.Close();
        }

        public bool CanOpenProductStock(int productId)
        {
            // Casting to int? lets the nullable IsNullOrZero extension apply to a plain int, so an
            // id of 0 disables the command.
            return !((int?)productId).IsNullOrZero();
        }

        public void OpenProductStock(int productId)
        {
            ERP.Core.ViewModels.ProductStocks.ProductStocksViewListViewModel.OpenViewWindow(productId);
        }

        public virtual void OpenAttachments(PurchaseRequestCollectionItemViewModel purchaseRequestCollectionItemViewModel)
        {
            // The window is bound to the row's own attachments data context, so each row keeps its
            // own attachments.
            var attachmentsWindow = new AttachmentsWindow(purchaseRequestCollectionItemViewModel.AttachmentsViewModelDataContext);

            WindowsManager.OpenWindowDialogNoDispose(attachmentsWindow, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
        }

        public virtual bool CanOpenAttachments(PurchaseRequestCollectionItemViewModel purchaseRequestCollectionItemViewModel)
        {
            if (purchaseRequestCollectionItemViewModel == null) return false;

            // Whether attachments can be opened is decided by the row's model.
            return purchaseRequestCollectionItemViewModel.Model.AreAttachmentsSupported;
        }

        public virtual bool CanOpenNotes(PurchaseRequestCollectionItemViewModel purchaseRequestCollectionItemViewModel)
        {
            if (purchaseRequestCollectionItemViewModel == null)
            {
                return false;
            }

            // Whether notes can be opened is decided by the row's model, as with attachments.
            return purchaseRequestCollectionItemViewModel.Model.AreNotesSupported;
        }

        public virtual void OpenNotes(PurchaseRequestCollectionItemViewModel purchaseRequestCollectionItemViewModel)
        {
            // The window is bound to the row's own notes data context.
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
            // Field definitions and values come from the row's DbContext, so edits go through the
            // context Save later commits.
            var vm = new AdditionalFieldsViewModel<ERP.Database.PurchaseRequest, PurchaseRequestModel>(
                 purchaseRequestCollectionItemViewModel.DbContext.AdditionalFieldDefinitions,
                 purchaseRequestCollectionItemViewModel.DbContext.AdditionalFields,
                 purchaseRequestCollectionItemViewModel.Model
                 );
            var window = new AdditionalFieldsWindow(vm);

            // Unlike the attachments and notes dialogs, this one is opened through
            // OpenWindowDialog with this view model's Window as owner.
            WindowsManager.OpenWindowDialog(window, Window, ERP.Core.Properties.Resources.AdditionalFields_InlineEditableList_Title_Label);
        }

        public bool Validate()
        {
            if (Validator == null)
            {
                Validator = new PurchaseRequestsBuilderValidator();
            }

            if (WarningValidator == null)
            {
                WarningValidator = new PurchaseRequestsBuilderWarningValidator();
            }

            var validationResult = Validator.Validate(this);
            var warningValidationResult = WarningValidator.Validate(this);

            // Warning-validator failures are shown as Warnings only. The return value, and with it
            // SaveCommand's enablement, depends on the error validator alone.
            Errors = validationResult.Errors;
            Warnings = warningValidationResult.Errors;

            return validationResult.IsValid;
        }

        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first. The disposedValue guard then limits this class's
            // own cleanup to a single run.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Reading the property creates a search list if none existed yet, and that
                    // list is then disposed.
                    this.SuppliersSearchListViewModel.Dispose();
                    // The command fields are nulled. Their getters rebuild them only while
                    // CanDispose is false.
                    _addCommand = null;
                    _saveCommand = null;
                    _deleteCommand = null;

                    // Disposes the rows still in the list. Rows removed earlier by Delete are not
                    // disposed here.
                    foreach (var purchaseRequestCollectionItemViewModel in PurchaseRequests)
                    {
                        purchaseRequestCollectionItemViewModel.Dispose();
                    }
                }

                disposedValue = true;
            }
        }
    }
}
