/*
 * Edits a storage location that is loaded by id into this view model's own context. Three
 * read-only properties build id-to-label dictionaries for the combo boxes from rows that are not
 * deleted, and each caches its result in a field after the first read. SaveAsync writes the model
 * through the same context. On success it refreshes the source list and queues a save message; on
 * failure it queues an error message and returns false. CancelAsync closes the dialog and then
 * reloads the entity from the database.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edits an existing storage location; its combo sources work as in the add view model.
    /// </summary>
    public class DepositLocationEditViewModel : BaseEditViewModel<DepositLocationModel, DepositLocation>
    {
        /// <summary>
        /// Each cache stays null until its property is first read, and then keeps the same
        /// dictionary for the life of this view model, so rows added or deleted later are not seen.
        /// </summary>
        private Dictionary<int, string> _depositTypesComboItems = null;
        private Dictionary<int, string> _depositsComboItems = null;
        private Dictionary<int, string> _machinesComboItems = null;

        #region Properties

        public Dictionary<int, string> DepositTypesComboItems
        {
            get
            {
                if (_depositTypesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only undeleted items of the DepositLocationTypes combo box are listed,
                        // and each label is resolved from that item's resource key.
                        IEnumerable<ComboBoxItem> comboBoxItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == nameof(Domain.ComboBoxItems.DepositLocationTypes), new List<string> { nameof(ComboBoxItem.ComboBox) });
                        _depositTypesComboItems = comboBoxItems.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositTypesComboItems;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (DepositModel depositModel = new DepositModel())
                    {
                        IEnumerable<Deposit> deposits = depositModel.GetEntities(x => !x.IsDeleted);
                        // Labels join code and description; for example, code W1 and description
                        // Main give "W1 - Main". Keys are entity ids.
                        _depositsComboItems = deposits.Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositsComboItems;
            }
        }

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (MachineModel machineModel = new MachineModel())
                    {
                        IEnumerable<Machine> machines = machineModel.GetEntities(x => !x.IsDeleted);
                        _machinesComboItems = machines.Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machinesComboItems;
            }
        }

        #endregion

        /// <summary>
        /// The model is loaded by id into this view model's context, so cancelling can reload it.
        /// </summary>
        public DepositLocationEditViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<DepositLocationModel, DepositLocation> editableListViewModel, int depositLocationId) : base(editableListViewModel, depositLocationId)
        {
            // Loading through DbContext keeps the entity tracked by the same context that
            // SaveAsync writes through and CancelAsync reloads from.
            Model = new DepositLocationModel(depositLocationId, DbContext);

            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result means the save failed, and that selects the error branch below.
            DepositLocation savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
                // The list is refreshed only after a successful save, so it shows the stored
                // values.
                SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }
        }

        /// <summary>
        /// The dialog closes first; the reload then throws away unsaved edits so tracked entities
        /// show stored values again.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            // Dispatcher.Invoke is synchronous, so this reload starts only after CloseDialog has
            // run, and it overwrites the tracked entity's properties with their stored values.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }
    }
}
