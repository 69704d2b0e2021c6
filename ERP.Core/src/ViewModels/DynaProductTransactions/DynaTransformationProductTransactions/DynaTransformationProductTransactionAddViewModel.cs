/*
 * Drives the add window for a transformation product transaction. It lazily builds the editable
 * rows list, the pallet-unload panel and the supplier, user, machine and deposit pickers from the
 * shared Model and DbContext, and keeps the document date inside a range queried from the
 * database. When a child panel changes rows, it calls back here; the entity is then reloaded from
 * DbContext and the date range is refreshed. Saving goes through Model.Save and locks the model on
 * first insert. It then runs, in a fixed order, the optional raw material consumption dialog,
 * transfer price inheritance, tray assembly sending, export and alarm stock checks. Disposing
 * unlocks the model and disposes the child view models it created.
 */
using DynaConnect;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaTransformationProductTransactions;
using ERP.Core.UserControls.ProductTransactions;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions
{
    public class DynaTransformationProductTransactionAddViewModel : BaseAddViewModel<DynaTransformationProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Created on first read of OpenWastesCommand and reused afterwards.
        /// </summary>
        private DelegateCommand _openWastesCommand;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private SuppliersSearchListViewModel _authorSuppliersSearchListViewModel;
        private Dictionary<int, string> _userComboItems;
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private DynaTransformationProductTransactionRowsInnerEditableListViewModel _transformationProductTransactionRowsInnerEditableListViewModel;
        /// <summary>
        /// These three are filled by LoadPickerDates and exposed read-only through CanChangeDate,
        /// MinDate and MaxDate.
        /// </summary>
        private bool _canChangeDate;
        private DateTime _minDate;
        private DateTime _maxDate;
        private TransformationProductTransactionPalletUnloadViewModel _transformationProductTransactionPalletUnloadViewModel;
        /// <summary>
        /// SaveAsync sets this to true after its first successful save, so the raw material
        /// consumption dialog opens automatically at most once per view model.
        /// </summary>
        public bool IsSaved;

        public DelegateCommand OpenWastesCommand
        {
            get
            {
                if (this._openWastesCommand == null)
                {
                    this._openWastesCommand = new DelegateCommand((Action<object>)(param => this.OpenWastes()), (Predicate<object>)(param => this.CanOpenWastes()));
                }
                return this._openWastesCommand;
            }
        }

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (this._suppliersSearchListViewModel == null)
                {
                    // Seeded with the entity's current supplier id, or 0 when SupplierId is null.
                    this._suppliersSearchListViewModel = new SuppliersSearchListViewModel(this.Model.Entity.SupplierId.GetValueOrDefault(), this.Window);
                }
                return this._suppliersSearchListViewModel;
            }

            set
            {
                this._suppliersSearchListViewModel = value;
                this.NotifyPropertyChanged("SuppliersSearchListViewModel");
            }
        }

        public bool ShouldSeeAuthorSupplier
        {
            get
            {
                // True only when the transaction type has a tray assembly action type, that type
                // is ExternalTreatment, and the application is not running in tray assembly mode.
                if (Model.TransactionTypeModel.Entity.TrayAssemblyActionType != null && !ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly)
                {
                    return Model.TransactionTypeModel.Entity.TrayAssemblyActionType == (int)TrayAssemblyActionType.ExternalTreatment;
                }
                return false;
            }
        }

        public SuppliersSearchListViewModel AuthorSuppliersSearchListViewModel
        {
            get
            {
                if (this._authorSuppliersSearchListViewModel == null)
                {
                    // Seeded with the current author supplier id, or 0 when AuthorSupplierId is
                    // null.
                    this._authorSuppliersSearchListViewModel = new SuppliersSearchListViewModel(this.Model.Entity.AuthorSupplierId.GetValueOrDefault(), this.Window);
                }
                return this._authorSuppliersSearchListViewModel;
            }
        }

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (this._userComboItems == null)
                {
                    // Queried once and cached for the life of this view model; non-deleted users
                    // are keyed by Id, and a null username shows as an empty string.
                    using (UserModel userModel = new UserModel())
                        this._userComboItems = userModel.GetEntities(x => !x.isDeleted, new List<string>() { nameof(ERP.Database.Authentication.User.Role) })
                            .Select(x => new { Key = x.Id, Value = x.Username ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                }
                return this._userComboItems;
            }
        }

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (this._machinesComboItems == null)
                {
                    // Each non-deleted machine is shown as "Code - Description" and keyed by its
                    // Id; the list is loaded once and cached.
                    using (MachineModel machineModel = new MachineModel())
                        this._machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                }
                return this._machinesComboItems;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (this._depositsComboItems == null)
                {
                    this._depositsComboItems = ProductTransactionHelpers.GetUserAvailableDeposits(0, true);
                }
                return this._depositsComboItems;
            }
        }

        public DynaTransformationProductTransactionRowsInnerEditableListViewModel TransformationProductTransactionRowsInnerEditableListViewModel
        {
            get
            {
                if (this._transformationProductTransactionRowsInnerEditableListViewModel == null)
                {
                    // The rows list shares this view model's DbContext and Model, shows only rows
                    // not marked deleted, and calls OnRowWindowClose whenever a row window closes.
                    _transformationProductTransactionRowsInnerEditableListViewModel = new DynaTransformationProductTransactionRowsInnerEditableListViewModel(this.Model.Entity.ProductTransactionRows, DbContext, Model, new Action(OnRowWindowClose))
                    {
                       Predicate = x=>!x.IsDeleted
                    };
                }
                return this._transformationProductTransactionRowsInnerEditableListViewModel;
            }
        }

        public void OnRowWindowClose()
        {
            // Reloads the header entity so that changes a row window saved through DbContext are
            // seen here.
            DbContext.Entry(Model.Entity).Reload();
            // The CounterRowPallet change is raised through the application dispatcher, which runs
            // it on the UI thread.
            global::System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                TransformationProductTransactionPalletUnloadViewModel.NotifyPropertyChanged(nameof(TransformationProductTransactionPalletUnloadViewModel.CounterRowPallet));
            });
            // Blocks until the date range has been queried again, because the rows just changed
            // may have moved the allowed dates.
            AsyncHelpers.RunSync(() => this.LoadPickerDates());
        }

        public bool CanChangeDate => this._canChangeDate;

        public DateTime MinDate => this._minDate;

        public DateTime MaxDate => this._maxDate;
        public TransformationProductTransactionPalletUnloadViewModel TransformationProductTransactionPalletUnloadViewModel
        {
            get
            {
                if (_transformationProductTransactionPalletUnloadViewModel == null)
                {
                    // The panel receives two callbacks. The first, loadPickerDates, takes the id
                    // of a row it changed. The second saves the header before rows are unloaded
                    // onto it, and it does nothing when CanSave fails.
                    _transformationProductTransactionPalletUnloadViewModel = new TransformationProductTransactionPalletUnloadViewModel(Model, (x) => loadPickerDates(x), () =>
                    {
                        if (CanSave())
                        {
                            // A detached entity has never been added, so it is attached as new;
                            // the same flag later decides whether to lock the model.
                            var added = DbContext.Entry(Model.Entity).State == EntityState.Detached;
                            if (added)
                            {
                                DbContext.ProductTransactions.Add(Model.Entity);
                            }

                            DbContext.SaveChanges();

                            // When the document still carries the placeholder number and the
                            // setting asks for numbering after the first row, the number is
                            // assigned now; the second SaveChanges persists whatever
                            // SetDocumentNumber changed.
                            if (Model.Entity.DocumentNumber == "#######")
                            {
                                bool documentTxtIsSetAfterFirstRowIsSaved = AppSettings.GetValue<bool>("DepositInformations.SetTransformationDocumentNumberAfterFirstRowIsAdded");
                                if (documentTxtIsSetAfterFirstRowIsSaved)
                                {
                                    Model.SetDocumentNumber();
                                }
                            }
                            DbContext.SaveChanges();

                            if (added)
                            {
                                Model.Lock();
                            }
                        }
                    });
                }

                return _transformationProductTransactionPalletUnloadViewModel; 
            }
        }

        /// <summary>
        /// Refreshes the header, its row collection and the single changed row from DbContext, then
        /// rebuilds the list and date range. The row id must belong to the loaded collection,
        /// because First throws when nothing matches.
        /// </summary>
        private Task loadPickerDates(int productTransactionRowId)
        {
            DbContext.Entry(Model.Entity).Reload();
            DbContext.Entry(Model.Entity).Collection(x => x.ProductTransactionRows).Load();
            DbContext.Entry(Model.Entity.ProductTransactionRows.Where(x => x.Id == productTransactionRowId).First()).Reload();
            // Clearing ModelsList and raising its change makes the rows list pick up the reloaded
            // collection.
            this.TransformationProductTransactionRowsInnerEditableListViewModel.ModelsList = null; TransformationProductTransactionRowsInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            Model.NotifyPropertyChanged(nameof(Model.HasRows));
            return this.LoadPickerDates();
        }

        public DateTime DocumentDate
        {
            get
            {
                return Model.Entity.DocumentDate;
            }
            set
            {
                // A date outside MinDate..MaxDate is dropped, but the change is still raised so a
                // bound picker falls back to the stored date.
                if (MinDate <= value && MaxDate >= value)
                {
                    Model.Entity.DocumentDate = value;
                }
                NotifyPropertyChanged("DocumentDate");
            }
        }

        public DynaTransformationProductTransactionAddViewModel(IEditableListViewModel<DynaTransformationProductTransactionModel, ProductTransaction> editableListViewModel, DynaTransformationProductTransactionModel entityModel, ErpDatabaseContainer dbContext = null) : base(editableListViewModel, entityModel)
        {
            // For this customization, the loop calls GetOrCreateAdditionalField with indexes 0 to
            // n-1, where n is the number of non-deleted additional field definitions for the
            // model's table. Example: 3 definitions give indexes 0, 1 and 2.
            if (CustomizedCode.IsDallavik())
                for (int i = 0; i < DbContext.AdditionalFieldDefinitions.Where(x => x.TableId == Model.Table.Id && !x.IsDeleted).Count(); i++)
                    AdditionalFieldsViewModel<ProductTransaction, DynaTransformationProductTransactionModel>.GetOrCreateAdditionalField(DbContext.AdditionalFields, DbContext.AdditionalFieldDefinitions, i, Model);

            // This runs after the additional fields loop, so that loop always uses the context
            // provided by the base class.
            if (dbContext != null)
                this.DbContext = dbContext;

            // Not awaited; MinDate, MaxDate and CanChangeDate are announced when the query
            // completes.
            this.LoadPickerDates();
        }

        public override void OnAfterWindowLoaded()
        {
            // Writes the fields directly, so both child view models must already have been created
            // through their properties, for example by view bindings.
            this._transformationProductTransactionPalletUnloadViewModel.Window = Window;
            this._transformationProductTransactionRowsInnerEditableListViewModel.Window = this.Window;
            base.OnAfterWindowLoaded();
        }

        public async Task LoadPickerDates()
        {
            // Uses its own short-lived context on the selected connection string, so this query
            // does not touch the tracked DbContext.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                GetProductTransactionAvailableDateRangeResult availableDateRange = await dbContext.GetProductTransactionAvailableDateRangeAsync(Model.Entity.Id, DynaTransactionTypeModel.TransformationTreatmentId);
                // Editing is allowed when either bound exists. Example: Min = the 3rd and Max =
                // null gives MinDate = the 3rd and MaxDate = today. With neither bound present,
                // the previous MinDate and MaxDate are kept.
                this._canChangeDate = availableDateRange.MinDate.HasValue || availableDateRange.MaxDate.HasValue;
                if (CanChangeDate)
                {
                    // When only MaxDate comes back, MinDate keeps whatever value it held before.
                    if (availableDateRange.MinDate.HasValue)
                    {
                        this._minDate = availableDateRange.MinDate.Value;
                    }
                    if (availableDateRange.MaxDate.HasValue)
                    {
                        this._maxDate = availableDateRange.MaxDate.Value;
                    }
                    else
                    {
                        this._maxDate = DateTime.Today;
                    }
                }
                NotifyPropertyChanged("CanChangeDate");
                NotifyPropertyChanged("MinDate");
                NotifyPropertyChanged("MaxDate");
            }
        }

        private bool _canSaveTransaction;
        public bool CanSaveTransaction
        {
            get
            {
                return this._canSaveTransaction;
            }

            set
            {
                this._canSaveTransaction = value;
                this.NotifyPropertyChanged(nameof(this.CanSaveTransaction));
            }
        }

        /// <summary>
        /// Mirrors the base result into CanSaveTransaction, raising a change only when the value
        /// actually differs.
        /// </summary>
        public override bool CanSave()
        {
            bool canSave = base.CanSave();
            if (canSave != CanSaveTransaction)
                this.CanSaveTransaction = canSave;
            return canSave;
        }

        public override async Task<bool> SaveAsync()
        {
            // The Detached state has to be read before Model.Save, which may attach the entity; it
            // tells a first insert apart from an update.
            bool added = DbContext.Entry(Model.Entity).State == EntityState.Detached;
            var entity = Model.Save(DbContext);
            // A null result from Model.Save means the save failed; SaveAsync then returns false
            // and skips all follow-up steps.
            if (entity != null)
            {
                if (added)
                    Model.Lock();

                // The consumption dialog opens only when the setting is on, this is the first save
                // here, and some rows linked to a production order with a positive main quantity
                // have available products.
                if (AppSettings.GetValue<bool>("ManufacturingInformations.IsTransformationRawMaterialConsumptionActive")
                    && !IsSaved && CanOpenRawMaterialConsumption())
                {
                    OpenRawMaterialConsumption();
                }

                await TransformationProductTransactionHelpers.TryInheritTransferPrices(Model.Entity, Window, DbContext);

                // Documents are sent whenever the application is not in tray assembly mode; in
                // tray assembly mode they are sent only when the setting asks for sending on save.
                if (!ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly || (ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly && AppSettings.GetValue<bool>("TrayAssembly.ShouldSendTrayAssemblyDocumentsOnSave")))
                {
                    await ERP.Core.Helpers.TrayAssemblyHelper.SendAndNotifyError(Model.Entity.Id);
                }
                await Export();
                IsSaved = true;

                if (AlarmStockHelper.ShouldReorderWhenUnderAlarmStockAfterTripOrTransactionSave)
                {
                    // Only non-deleted rows are checked against alarm stock, using the
                    // transaction's deposit.
                    await AlarmStockHelper.CheckAndCreateProductionRequirement(Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted).ToList(), DbContext, Model.Entity.DepositId);
                }

                if (AlarmStockHelper.ShouldSendAlarmStockNotification)
                {
                    await AlarmStockHelper.CheckAndSendAlarmStockNotification(Model.Entity.Id, Model.TransactionTypeModel.Entity, DbContext, Model.Entity.DepositId);
                }


                return true;
            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first; the disposedValue guard keeps the unlock and child
            // disposal to a single run.
            base.Dispose(disposing);

            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.Model.Unlock();

                    if (this._authorSuppliersSearchListViewModel != null)
                    {
                        this._authorSuppliersSearchListViewModel.Dispose();
                        this._authorSuppliersSearchListViewModel = null;
                    }

                    if (this._transformationProductTransactionRowsInnerEditableListViewModel != null)
                    {
                        this._transformationProductTransactionRowsInnerEditableListViewModel.Dispose();
                        this._transformationProductTransactionRowsInnerEditableListViewModel = null;
                    }
                    if (this._transformationProductTransactionPalletUnloadViewModel != null)
                    {
                        this._transformationProductTransactionPalletUnloadViewModel.Dispose();
                        this._transformationProductTransactionPalletUnloadViewModel = null;
                    }
                }

                this.disposedValue = true;
            }
        }

        private bool disposedValue;

        public bool CanOpenRawMaterialConsumption()
        {
            // Only rows tied to a production order with a main quantity above zero are offered for
            // raw material consumption.
            return DynaTransformationProductTransactionProductionMaterialsConsumptionViewModel.AreThereAvailableProducts(Model.DynaTransformationProductTransactionRowModels.Where(x => x.ProductionOrderRowId != null && x.MainQuantity > 0).ToList());
        }

        public void OpenRawMaterialConsumption()
        {
            // The dialog works on a new model that wraps the same entity, and opens maximized with
            // manual sizing.
            ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child materialsConsumptionProductTransactionStockWindow = new ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child(new TransformationProductTransactionProductionMaterialsConsumption(new DynaTransformationProductTransactionModel(Model.Entity)))
            { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
            WindowsManager.OpenWindowDialog(materialsConsumptionProductTransactionStockWindow, this.Window, "Entities.ProductTransaction.Properties.RawMaterialConsumption.Label", () =>
            {
                // When the dialog closes, the entity and its rows are reloaded and the list is
                // refreshed to show consumption it may have saved.
                DbContext.Entry(Model.Entity).Reload();
                DbContext.Entry(Model.Entity).Collection(x => x.ProductTransactionRows).Load();
                TransformationProductTransactionRowsInnerEditableListViewModel.ReloadModelsList(null);
            });
        }


        /// <summary>
        /// Reports export as unavailable, although SaveAsync still calls Export directly.
        /// </summary>
        public override bool CanExport()
        {
            return false;
        }

        public override async Task Export()
        {
            // Delegates to the edit view model's export routine; Window must be a MetroWindow for
            // this cast.
            await DynaTransformationProductTransactionEditViewModel.TryExport(Model, DbContext, (MetroWindow)Window);
        }

        public bool CanOpenWastes()
        {
            return true;
        }
        public void OpenWastes()
        {
            // The wastes dialog shares the rows list and DbContext with this view model, so any
            // row it changes is the same tracked object.
            var window = new Child(new DynaTransformationProductTransactionWastes(TransformationProductTransactionRowsInnerEditableListViewModel, this.DbContext));
            window.Width = 400;
            window.Height = 200;
            window.ShowMaxRestoreButton = false;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            window.WindowState = System.Windows.WindowState.Normal;
            (window.DataContext as BaseViewModel).Window = window;

            ERP.Core.UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(window, this.Window, "Entities.ProductTransactions.ProductTransactionWastes.Label");
        }
    }
}
