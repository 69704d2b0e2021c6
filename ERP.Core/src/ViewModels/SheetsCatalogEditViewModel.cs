/*
 * Backs the edit screen for one sheets catalog. It loads the catalog with its rows, the rows'
 * quality and the row formats into the shared DbContext. It serves lookup dictionaries to the
 * combo boxes, built once on first read. It keeps the effective and expiration dates in order and
 * passes each date change to the inner rows list. CanSave caches the validation result and
 * refreshes the import command, which also needs an older matching catalog in the database.
 * Duplicate opens a copy in an add window, and abandoning that window can delete the copy after
 * confirmation.
 */
using ERP.Core.Models;
using ERP.Core.Interfaces.ViewModels.Lists;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.UserControls.SheetsCatalogs;
using ERP.Database;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.ViewModels.CustomersView;
using System.Windows;
using System.Data;

namespace ERP.Core.ViewModels
{
    public class SheetsCatalogEditViewModel : BaseEditViewModel<SheetsCatalogModel, SheetsCatalog>
    {
        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;

        private Dictionary<int, string> _carriageTypeComboItems;
        private Dictionary<int, string> _currencyComboItems;
        private Dictionary<int, string> _fluteDefinitionsComboItems;
        private Dictionary<int, string> _measureUnitsComboItems;
        private Dictionary<int, string> _quantityMeasureUnitsComboItems;
        private Dictionary<int, string> _costsComboItems;
        private DelegateCommand _importFromOldCatalogCommand;

        /// <summary>
        /// Last result of Model.Validate as seen by CanSave; CanImportFromOldCatalog reads it so
        /// the import stays disabled while the header is invalid.
        /// </summary>
        private bool _canSaveSheetsCatalog;
        private SheetsCatalogRowsInnerEditableListViewModel _sheetsCatalogRowsInnerEditableListViewModel;

        public DateTime EffectiveDate
        {
            get { return Model.EffectiveDate; }
            set
            {
                // The effective date is clamped so it never passes the expiration date: if the
                // expiration is day 10 and the user picks day 15, the stored effective date
                // becomes day 10.
                if (value > ExpirationDate)
                    Model.EffectiveDate = ExpirationDate;
                else
                    Model.EffectiveDate = value;

                // The clamped value read back from the model, not the raw input, goes to the rows;
                // reading the rows property here creates the rows list if it does not exist yet.
                SheetsCatalogRowsInnerEditableListViewModel.UpdateDates(nameof(EffectiveDate), EffectiveDate);
                NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }

        public DateTime ExpirationDate
        {
            get { return Model.ExpirationDate; }
            set
            {
                // Mirror of the effective-date rule: an expiration before the effective date is
                // raised to the effective date, so the range is never inverted.
                if (value < EffectiveDate)
                    Model.ExpirationDate = EffectiveDate;
                else
                    Model.ExpirationDate = value;

                SheetsCatalogRowsInnerEditableListViewModel.UpdateDates(nameof(ExpirationDate), ExpirationDate);
                NotifyPropertyChanged(nameof(ExpirationDate));
            }
        }

        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                // Built once from the CustomerId and Window current at first read; later changes
                // to either do not rebuild it.
                if (_customersDynaSearchListViewModel == null)
                    _customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Model.CustomerId, Window);
                return _customersDynaSearchListViewModel;
            }
        }

        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                // Queried once per view model through a short-lived model that is disposed after
                // the query; the text shown is code and description joined by a dash.
                if (_carriageTypeComboItems == null)
                {
                    using (CarriageTypeModel carriageTypeModel = new CarriageTypeModel())
                        _carriageTypeComboItems = carriageTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }
                return _carriageTypeComboItems;
            }
        }

        public Dictionary<int, string> CurrencyComboItems
        {
            get
            {
                if (_currencyComboItems == null)
                {
                    using (CurrencyModel currencyModel = new CurrencyModel())
                        _currencyComboItems = currencyModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }
                return _currencyComboItems;
            }
        }

        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems == null)
                {
                    using (FluteDefinitionModel fluteDefinitionModel = new FluteDefinitionModel())
                        _fluteDefinitionsComboItems = fluteDefinitionModel.GetEntities(x => !x.IsDeleted).Select(x => new { key = x.Id, value = x.Code + " - " + x.Flute }).ToDictionary(x => x.key, x => x.value);
                }
                return _fluteDefinitionsComboItems;
            }
        }

        public Dictionary<int, string> MeasureUnitsComboItems
        {
            get
            {
                if (_measureUnitsComboItems == null)
                {
                    // Only units not deleted and flagged as available on sheets orders are offered
                    // here.
                    using (MeasureUnitModel measureUnitModel = new MeasureUnitModel())
                        _measureUnitsComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && x.IsAvailableOnSheetsOrders).Select(x => new { key = x.Id, value = x.Code + " - " + x.Description }).ToDictionary(x => x.key, x => x.value);
                }
                return _measureUnitsComboItems;
            }
        }

        public Dictionary<int, string> QuantityMeasureUnitsComboItems
        {
            get
            {
                if (_quantityMeasureUnitsComboItems == null)
                {
                    using (MeasureUnitModel measureUnitModel = new MeasureUnitModel())
                    {
                        // Restricts the quantity units to those whose Type is one of these two
                        // values; the list is used inside the entity filter through Contains.
                        List<int> types = new List<int> { 0, 4 };
                        _quantityMeasureUnitsComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && types.Contains(x.Type)).Select(x => new { key = x.Id, value = x.Code + " - " + x.Description}).ToDictionary(x => x.key, x => x.value);
                    }
                }
                return _quantityMeasureUnitsComboItems;
            }
        }

        public Dictionary<int, string> CostsComboItems
        {
            get
            {
                if (_costsComboItems == null)
                {
                    using (ComboBoxItemModel costModel = new ComboBoxItemModel())
                    {
                        // The "ComboBox" include lets the filter read the parent ComboBox
                        // description, so only items of the "UsersCosts" combo are kept; the
                        // display text is the item name alone.
                        _costsComboItems = costModel.GetEntities(x => !x.IsDeleted && (x.ComboBox.Description == "UsersCosts"), new List<string>{ "ComboBox"}).Select(x => new { key = x.Id, value = x.Name }).ToDictionary(x => x.key, x => x.value);
                    }
                }
                return _costsComboItems;
            }
        }

        public DelegateCommand ImportFromOldCatalogCommand
        {
            get
            {
                // Created once; whether it can run depends on CanImportFromOldCatalog, which
                // CanSave re-triggers whenever the validation result changes.
                if (this._importFromOldCatalogCommand == null)
                    this._importFromOldCatalogCommand = new DelegateCommand(param => this.ImportFromOldCatalog(),param => this.CanImportFromOldCatalog());
                return this._importFromOldCatalogCommand;
            }
        }

        public bool CanSaveSheetsCatalog
        {
            get
            {
                return this._canSaveSheetsCatalog;
            }
            set
            {
                this._canSaveSheetsCatalog = value;
                this.NotifyPropertyChanged("CanSaveSheetsCatalog");
            }
        }

        public SheetsCatalogRowsInnerEditableListViewModel SheetsCatalogRowsInnerEditableListViewModel
        {
            get
            {
                // The rows list works on the catalog entity's own row collection and shares this
                // view model's DbContext and Model, so both sides see the same tracked entities.
                if (_sheetsCatalogRowsInnerEditableListViewModel == null)
                    _sheetsCatalogRowsInnerEditableListViewModel = new SheetsCatalogRowsInnerEditableListViewModel(Model.Entity.SheetsCatalogRows, DbContext, Model);
                return _sheetsCatalogRowsInnerEditableListViewModel;
            }
        }

        public override void OnAfterWindowLoaded()
        {
            // The rows list may have been created before a window existed, so it gets the window
            // once loading finishes and before the base handling runs.
            this.SheetsCatalogRowsInnerEditableListViewModel.Window = this.Window;
            base.OnAfterWindowLoaded();
        }

        public SheetsCatalogEditViewModel(IEditableListViewModel<SheetsCatalogModel, SheetsCatalog> editableListViewModel, int salesCatalogId) :
            base(editableListViewModel, salesCatalogId, null)
        {
            // Model must be set before InitializeViewModel, and before any date or rows property
            // is read, since they all go through Model.
            Model = new SheetsCatalogModel(salesCatalogId, DbContext, new List<string>()
                    {
                        "SheetsCatalogRows.SheetsCatalog",
                        "SheetsCatalogRows.Quality",
                        "SheetsCatalogRows.SheetsCatalogRowFormats.SheetsCatalogRow.SheetsCatalog"
                    });
            InitializeViewModel();
        }

        public override bool CanDuplicate()
        {
            return true;
        }

        public override void Duplicate(SheetsCatalogModel model)
        {
            // The copy is produced through the shared DbContext and wrapped in a fresh model for
            // the add view model; the add window opens maximized with manual sizing.
            var sheetsCatalog = Model.Duplicate(DbContext);
            var vm = new SheetsCatalogAdd(SourceEditableListViewModel as SheetsCatalogsEditableListViewModel, new SheetsCatalogModel(sheetsCatalog));
            var window = new AddWindow(vm, false) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = SizeToContent.Manual};
            // When the source list is a sheets-catalog list, its closing handler watches the add
            // window; otherwise this class's onClosing does.
            var sheetsCatalogsEditableListViewModel = SourceEditableListViewModel as SheetsCatalogsEditableListViewModel;
            if (sheetsCatalogsEditableListViewModel != null) WindowsManager.OpenWindow(window, "SheetsCatalogs.SheetsCatalogAdd.Title.Label", sheetsCatalogsEditableListViewModel.onClosing);
            else WindowsManager.OpenWindow(window, "SheetsCatalogs.SheetsCatalogAdd.Title.Label", onClosing);
        }

        async private void onClosing(object sender, CancelEventArgs e)
        {

            AddWindow window = sender as AddWindow;
            var vm = ((FrameworkElement)window).DataContext as SheetsCatalogAddViewModel;

            // Nothing needs undoing when the added entity has no Id (null or 0) or was already
            // saved, so the window closes normally.
            if (((int?)vm.Model.Entity.Id).IsNullOrZero() || vm.IsSaved)
                return;

            // The close is cancelled before awaiting the dialog because Closing cannot wait for an
            // async answer; the window is closed explicitly later if the user confirms.
            e.Cancel = true;
            var mySettings = new MetroDialogSettings
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
            };

            var result = await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Messages.CancelAdd.Label"), "", MessageDialogStyle.AffirmativeAndNegative, mySettings);
            switch (result)
            {
                case MessageDialogResult.Affirmative:
                    {
                        // On Yes, the add view model is cancelled (not awaited) and its entity
                        // deleted through this view model's DbContext. The handler is unhooked so
                        // that Close does not raise this prompt again.
                        vm.CancelAsync();
                        vm.Model.Delete(DbContext);
                        window.Closing -= onClosing;
                        window.Close();
                        break;
                    }
                // Any other answer keeps the window open, since its close was already cancelled.
                default:
                    break;
            }
        }

        public override bool CanSave()
        {
            // Validation runs on every call, but the property and the import command are only
            // notified when the result flips, for example from false to true, which enables the
            // import button.
            bool result = Model.Validate();
            if (result != CanSaveSheetsCatalog)
            {
                CanSaveSheetsCatalog = result;
                ImportFromOldCatalogCommand.RaiseCanExecuteChanged();
            }
            return result;
        }

        public async override Task<bool> SaveAsync()
        {
            // A null result from Save means failure. On success the source list is re-filtered,
            // and both messages are queued on the window's dispatcher thread.
            var result = Model.Save(DbContext);
            if (result != null)
            {
                if(SourceEditableListViewModel != null)
                    this.SourceEditableListViewModel.Filter();
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }

        async public override Task CancelAsync()
        {
            // The dialog is closed on the UI thread first. An existing catalog then has its values
            // reloaded from the database, dropping unsaved edits in the shared context. A new one
            // is not reloaded.
            Application.Current.Dispatcher.Invoke(() => this.CloseDialog());
            if (!Model.Entity.IsNew)
                await DbContext.Entry(Model.Entity).ReloadAsync();
        }

        private bool CanImportFromOldCatalog()
        {
            // Importing is allowed only for a valid header and when another non-deleted catalog
            // exists for the same customer and quantity unit. That catalog's dates, compared by
            // day, must not be later than this one's, and it must have at least one non-deleted
            // row. The database is queried every time the command state is checked.
            if (CanSaveSheetsCatalog)
            {
                return DbContext.SheetsCatalogs.Where(x => !x.IsDeleted
                                                           && x.CustomerId == Model.Entity.CustomerId
                                                           && x.Id != Model.Entity.Id
                                                           && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(Model.Entity.EffectiveDate)
                                                           && DbFunctions.TruncateTime(x.ExpirationDate) <= DbFunctions.TruncateTime(Model.Entity.ExpirationDate)
                                                           && x.QuantityMeasureUnitId == Model.Entity.QuantityMeasureUnitId
                                                           && x.SheetsCatalogRows.Any(r => !r.IsDeleted)).Any();
            }
            else
                return false;
        }

        private async Task ImportFromOldCatalog()
        {
            // The actual import is done entirely by the rows list.
            await SheetsCatalogRowsInnerEditableListViewModel.ImportFromOldCatalog();
        }
    }
}
