using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using System.Collections.Generic;
using ERP.Database;
using System.Threading.Tasks;
using System;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq;
using ERP.Core.ViewModels.CustomersView;
using System.Data.Entity;
using ERP.Domain.Enums;
using System.Windows;
using ERP.Domain.Components;
using ERP.Domain.Utilities;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Add catalog view model.
    /// </summary>
    public class SheetsCatalogAddViewModel : BaseAddViewModel<SheetsCatalogModel, SheetsCatalog>
    {
        /// <summary>
        /// Dynamic search list view model backing field for <see cref="CustomersDynaSearchListViewModel"/>.
        /// </summary>
        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;

        /// <summary>
        /// Combo box items for <see cref="CarriageType"/>.
        /// </summary>
        private Dictionary<int, string> _carriageTypeComboItems;

        /// <summary>
        /// Combo box items for <see cref="Currency"/>.
        /// </summary>
        private Dictionary<int, string> _currencyComboItems;

        /// <summary>
        /// Combo box items for <see cref="FluteDefinition"/>.
        /// </summary>
        private Dictionary<int, string> _fluteDefinitionsComboItems;

        /// <summary>
        /// Combo box items for <see cref="MeasureUnit"/> &amp; <see cref="MeasureUnitType.Default"/>.
        /// </summary>
        private Dictionary<int, string> _measureUnitsComboItems;

        /// <summary>
        /// Combo box items for <see cref="MeasureUnit"/> &amp; <see cref="MeasureUnitType.Default"/> and <see cref="MeasureUnitType.Weight"/>.
        /// </summary>
        private Dictionary<int, string> _quantityMeasureUnitsComboItems;

        /// <summary>
        /// Combo box items for <see cref="ComboBoxItem"/> &amp; <see cref="ComboBox.Description"/> <c>UsersCosts</c>.
        /// </summary>
        private Dictionary<int, string> _costsComboItems;

        /// <summary>
        /// Import from old format catalog command backing field for <see cref="ImportFromOldCatalogCommand"/>.
        /// </summary>
        DelegateCommand _importFromOldCatalogCommand;

        /// <summary>
        /// A flag that indicates if the catalog can be saved.
        /// </summary>
        private bool _canSaveSheetsCatalog;

        /// <summary>
        /// Sheets catalog rows view model backing field for <see cref="SheetsCatalogRowsInnerEditableListViewModel"/>.
        /// </summary>
        private SheetsCatalogRowsInnerEditableListViewModel _sheetsCatalogRowsInnerEditableListViewModel;

        /// <summary>
        /// Indicator of successfull save.
        /// </summary>
        public bool IsSaved = false;

        /// <summary>
        /// Gets or sets the effective date.
        /// </summary>
        public DateTime EffectiveDate
        {
            get
            {
                return Model.EffectiveDate;
            }

            set
            {
                // A later effective date is clamped to the current expiration date, so the range
                // never inverts; e.g. expiration 10 March, setting 15 March stores 10 March.
                if (ExpirationDate < value)
                {
                    Model.EffectiveDate = ExpirationDate;
                }
                else
                {
                    Model.EffectiveDate = value;
                }

                // Rows are told the stored, possibly clamped value read back through the getter,
                // not the value that was typed in.
                SheetsCatalogRowsInnerEditableListViewModel.UpdateDates(nameof(EffectiveDate), EffectiveDate);
                NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }

        /// <summary>
        /// Gets or sets the expiration date.
        /// </summary>
        public DateTime ExpirationDate
        {
            get
            {
                return Model.ExpirationDate;
            }

            set
            {
                // Mirror of the effective date rule: an expiration before the effective date is
                // raised to the effective date, so both can end up on the same day.
                if (EffectiveDate > value)
                {
                    Model.ExpirationDate = EffectiveDate;
                }
                else
                {
                    Model.ExpirationDate = value;
                }

                // The rows view model is created here if it does not exist yet, so setting a date
                // also builds it from the current entity rows.
                SheetsCatalogRowsInnerEditableListViewModel.UpdateDates(nameof(ExpirationDate), ExpirationDate);
                NotifyPropertyChanged(nameof(ExpirationDate));
            }
        }

        /// <summary>
        /// Gets the customers dynamic view model.
        /// </summary>
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                if (_customersDynaSearchListViewModel == null)
                {
                    // The customer id is read only once, on first access; later changes to the
                    // model's customer do not rebuild this search list.
                    _customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Model.CustomerId, Window);
                }

                return _customersDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Gets combo box items inherent to <see cref="CarriageType"/>.
        /// </summary>
        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                if (_carriageTypeComboItems == null)
                {
                    using CarriageTypeModel CarriageTypeModel = new CarriageTypeModel();

                    // Each list is loaded once per view model and cached; items deleted or added
                    // afterwards only show up in a new window.
                    _carriageTypeComboItems = CarriageTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }

                return _carriageTypeComboItems;
            }
        }

        /// <summary>
        /// Gets combo box items inherent to <see cref="Currency"/>.
        /// </summary>
        public Dictionary<int, string> CurrencyComboItems
        {
            get
            {
                if (_currencyComboItems == null)
                {
                    using CurrencyModel CurrencyModel = new CurrencyModel();

                    _currencyComboItems = CurrencyModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }

                return _currencyComboItems;
            }
        }

        /// <summary>
        /// Gets combo box items inherent to <see cref="FluteDefinition"/>.
        /// </summary>
        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems == null)
                {
                    using FluteDefinitionModel FluteDefinitionModel = new FluteDefinitionModel();

                    _fluteDefinitionsComboItems = FluteDefinitionModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Value = x.Code + " - " + x.Flute }).ToDictionary(x => x.Id, x => x.Value);
                }

                return _fluteDefinitionsComboItems;
            }
        }

        /// <summary>
        /// Gets combo box items inherent to <see cref="MeasureUnit"/> &amp; <see cref="MeasureUnitType.Default"/>.
        /// </summary>
        public Dictionary<int, string> MeasureUnitsComboItems
        {
            get
            {
                if (_measureUnitsComboItems == null)
                {
                    using MeasureUnitModel MeasureUnitModel = new MeasureUnitModel();

                    // Only units flagged for sheets orders are offered here, unlike the quantity
                    // list, which filters by unit type instead.
                    _measureUnitsComboItems = MeasureUnitModel.GetEntities(x => !x.IsDeleted && x.IsAvailableOnSheetsOrders).Select(x => new { x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Value);
                }

                return _measureUnitsComboItems;
            }
        }

        /// <summary>
        /// Gets combo box items inherent to <see cref="MeasureUnit"/> &amp; <see cref="MeasureUnitType.Default"/> and <see cref="MeasureUnitType.Weight"/>.
        /// </summary>
        public Dictionary<int, string> QuantityMeasureUnitsComboItems
        {
            get
            {
                if (_quantityMeasureUnitsComboItems == null)
                {
                    using MeasureUnitModel MeasureUnitModel = new MeasureUnitModel();

                    // The types are cast to int so that the contains check can be translated into
                    // the database query.
                    List<int> types = new List<int>() { (int)MeasureUnitType.Default, (int)MeasureUnitType.Weight };

                    _quantityMeasureUnitsComboItems = MeasureUnitModel.GetEntities(x => !x.IsDeleted && types.Contains(x.Type)).Select(x => new { x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Value);
                }

                return _quantityMeasureUnitsComboItems;
            }
        }

        /// <summary>
        /// Gets combo box items inherent to <see cref="ComboBoxItem"/> &amp; <see cref="ComboBox.Description"/> <c>UsersCosts</c>.
        /// </summary>
        public Dictionary<int, string> CostsComboItems
        {
            get
            {
                if (_costsComboItems == null)
                {
                    using ComboBoxItemModel ComboBoxItemModel = new ComboBoxItemModel();

                    // The related combo box is included so that the filter on its description can
                    // be applied.
                    IEnumerable<ComboBoxItem> items = ComboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "UsersCosts", new List<string> { "ComboBox" });

                    // ToDictionary throws on duplicate keys; ids are expected to be unique.
                    _costsComboItems = items.Select(x => new { x.Id, Value = x.Name }).ToDictionary(x => x.Id, x => x.Value);
                }

                return _costsComboItems;
            }
        }

        /// <summary>
        /// Gets the command that imports the rows from an older catalog.
        /// </summary>
        public DelegateCommand ImportFromOldCatalogCommand
        {
            get
            {
                if (_importFromOldCatalogCommand == null)
                {
                    _importFromOldCatalogCommand = new DelegateCommand(param => ImportFromOldCatalog(), param => CanImportFromOldCatalog());
                }

                return _importFromOldCatalogCommand;
            }
        }

        /// <summary>
        /// Gets or sets a flag that indicates if the catalog can be saved.
        /// </summary>
        public bool CanSaveSheetsCatalog
        {
            get => _canSaveSheetsCatalog; 
            set
            {
                // The work below runs only on a real change, so repeated validations do not save
                // again or refresh the command.
                if (_canSaveSheetsCatalog != value)
                {
                    _canSaveSheetsCatalog = value;

                    if (_canSaveSheetsCatalog)
                    {
                        // When the catalog first becomes valid it is saved at once while still
                        // new, which gives it an id before any rows are imported; it is not saved
                        // again from here once it has an id.
                        if (Model.Entity.IsNew)
                        {
                            // Save the model.
                            Model.Save(DbContext);
                        }
                    }
                
                    // Refresh the import command state.
                    ImportFromOldCatalogCommand.RaiseCanExecuteChanged();
                }

                // The notification fires even when the value did not change.
                NotifyPropertyChanged(nameof(CanSaveSheetsCatalog));
            }
        }

        /// <summary>
        /// Gets the sheets catalog rows inner editable list view model.
        /// </summary>
        public SheetsCatalogRowsInnerEditableListViewModel SheetsCatalogRowsInnerEditableListViewModel
        {
            get
            {
                if (_sheetsCatalogRowsInnerEditableListViewModel == null)
                {
                    _sheetsCatalogRowsInnerEditableListViewModel = new SheetsCatalogRowsInnerEditableListViewModel(Model.Entity.SheetsCatalogRows, DbContext, Model);
                }

                return _sheetsCatalogRowsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Constructs a new instance of <see cref="SheetsCatalogAddViewModel"/>.
        /// </summary>
        /// <param name="editableListViewModel">List view model used for extensibility, to check if inside it, it has any uncommitted changes.</param>
        /// <param name="entityModel">Model instance to be changed.</param>
        public SheetsCatalogAddViewModel(IEditableListViewModel<SheetsCatalogModel, SheetsCatalog> editableListViewModel, SheetsCatalogModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Passes the window to all available editable list.
        /// </summary>
        public override void OnAfterWindowLoaded()
        {
            // Pass the window to the sheet catalog rows inner editable list.
            SheetsCatalogRowsInnerEditableListViewModel.Window = Window;

            // Set the default quantity unit.
            string defaultQuantityMeasureUnitCode = AppSettings.GetValue<string>("SheetsCatalogs.DefaultQuantityMeasureUnitCode");
            // The lookup is not tracked, so it never adds an entry for the cancel logic to revert.
            MeasureUnit defaultQuantityMeasureUnit = DbContext.MeasureUnits.Where(x => x.Code == defaultQuantityMeasureUnitCode && !x.IsDeleted).AsNoTracking().FirstOrDefault();

            // Validate if the unit exists.
            if (defaultQuantityMeasureUnit is not null)
            {
                // When the configured code is missing or deleted, the unit already set on the
                // entity is kept.
                Model.Entity.QuantityMeasureUnitId = defaultQuantityMeasureUnit.Id;
            }

            // Set the default price unit.
            string defaultPriceMeasureUnitCode = AppSettings.GetValue<string>("SheetsCatalogs.DefaultPriceMeasureUnitCode");
            MeasureUnit defaultPriceMeasureUnit = DbContext.MeasureUnits.Where(x => x.Code == defaultPriceMeasureUnitCode && !x.IsDeleted).AsNoTracking().FirstOrDefault();

            // Validate if the unit exists.
            if (defaultPriceMeasureUnit is not null)
            {
                // Same rule as the quantity unit: with no match, the existing price unit stays.
                Model.Entity.PriceMeasureUnitId = defaultPriceMeasureUnit.Id;
            }

            // Invoke the base method.
            base.OnAfterWindowLoaded();
        }

        /// <summary>
        /// Cancels the adding.
        /// </summary>
        public override void Cancel()
        {
            // Execute the base.
            base.CancelAsync();

            // Check if it's a fresh memory instance.
            if (!((int?)Model.Entity.Id).IsNullOrZero())
            {
                // Take the changed catalog rows.
                List<System.Data.Entity.Infrastructure.DbEntityEntry> changedEntries = DbContext.ChangeTracker.Entries().Where(x => x.State != EntityState.Unchanged).ToList();

                // Go through the entities.
                foreach (System.Data.Entity.Infrastructure.DbEntityEntry entry in changedEntries)
                {
                    // Reverse its state.
                    switch (entry.State)
                    {
                        // A deleted entity is brought back simply by marking it unchanged, since
                        // its values were never altered.
                        case EntityState.Deleted:
                            // Undo the deletion.
                            entry.State = EntityState.Unchanged;

                            break;

                        // Values are copied back before the state is reset; marking it unchanged
                        // first would keep the edited values as the new baseline.
                        case EntityState.Modified:
                            // Revert changes.
                            entry.CurrentValues.SetValues(entry.OriginalValues);

                            // Engage changes.
                            entry.State = EntityState.Unchanged;

                            break;

                        // Added entities have no stored copy, so detaching them drops them from
                        // the context.
                        case EntityState.Added:
                            // Drop the added entity.
                            entry.State = EntityState.Detached;

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the model can be saved.
        /// </summary>
        /// <returns>True if the model can be saved, false otherwise.</returns>
        public override bool CanSave()
        {
            // Validate the model.
            bool isValid = Model.Validate();

            // Validate setter.
            if (isValid != CanSaveSheetsCatalog)
            {
                // Going through the property may save a new catalog and refresh the import command
                // as side effects of validation.
                CanSaveSheetsCatalog = isValid;
            }

            // Returns the state.
            return isValid;
        }

        /// <summary>
        /// Saves the entity.
        /// </summary>
        /// <returns>True if the save was successfully, false otherwise.</returns>
        public override async Task<bool> SaveAsync()
        {
            // Save the entity thorugh the model.
            SheetsCatalog isSaved = Model.Save(DbContext);

            // Check the save.
            if (isSaved is not null)
            {
                // Change the succesful add flag.
                IsSaved = true;

                // Check if it's not null.
                if (SourceEditableListViewModel is not null)
                {
                    // Cast the type.
                    (SourceEditableListViewModel as SheetsCatalogsEditableListViewModel).Filter();
                }

                // Alert user with success notification.
                Application.Current.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                // Return the success save.
                return true;
            }

            // Alert user with danger notification.
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));

            // Was not saved successfully.
            return false;
        }

        /// <summary>
        /// Determines if it can import the rows from an existent catalog from the same customer, sorted by the latest.
        /// </summary>
        /// <returns>True if it can, false otherwise.</returns>
        private bool CanImportFromOldCatalog()
        {
            // Determines if the model is valid.
            if (CanSaveSheetsCatalog)
            {
                // Returns true if any exists from the same customer.
                return DbContext.SheetsCatalogs.Any(x => !x.IsDeleted && x.CustomerId == Model.Entity.CustomerId && DbFunctions.TruncateTime(x.ExpirationDate) <= DbFunctions.TruncateTime(Model.Entity.EffectiveDate) && x.QuantityMeasureUnitId == Model.Entity.QuantityMeasureUnitId && x.SheetsCatalogRows.Any(row => !row.IsDeleted));
            }

            // Didn't pass the check.
            return false;
        }

        /// <summary>
        /// Imports the rows from an existing catalog from the same customer, sorted by the latest.
        /// </summary>
        private async Task ImportFromOldCatalog()
        {
            // Delegate the action to its sheets catalog rows inner editable list view model.
            await SheetsCatalogRowsInnerEditableListViewModel.ImportFromOldCatalog();
        }
    }
}
