/*
 * Edits one hourly machine final cost record. The constructor loads the record by id into a model
 * bound to the shared DbContext. Three lookup dictionaries are built on first read and cached, and
 * they feed the machine, machine processing and month combo boxes. Save, cancel and can-save
 * override the base edit flow. Saving hands the work to the model and reports the outcome through
 * the window's message queue. Cancelling closes the dialog and then reloads an existing entity, so
 * its unsaved edits are dropped.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class HourlyMachineFinalCostEditViewModel : BaseEditViewModel<HourlyMachineFinalCostModel, HourlyMachineFinalCost>
    {
        #region Combos

        /// <summary>
        /// The dictionary is cached after its first read, and null means it is not loaded yet.
        /// Machines added later are not picked up by this instance, because nothing in this class
        /// resets the field.
        /// </summary>
        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (var machineModel = new MachineModel())
                    {
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _machinesComboItems;
            }
        }

        private Dictionary<int, string> _machineProcessingsComboItems;
        public Dictionary<int, string> MachineProcessingsComboItems
        {
            get
            {
                if (_machineProcessingsComboItems == null)
                {
                    using var machineProcessingModel = new MachineProcessingModel();
                    // Each label joins code and description with " - ", so code "M1" and
                    // description "Cut" show as "M1 - Cut".
                    _machineProcessingsComboItems = machineProcessingModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Name = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Name);
                }

                return _machineProcessingsComboItems;
            }
        }

        private Dictionary<int, string> _monthsComboItems;
        public Dictionary<int, string> MonthsComboItems
        {
            get
            {
                if (_monthsComboItems == null)
                {
                    // MonthNames holds thirteen entries, and the last one is empty for
                    // twelve-month calendars, so Take(12) keeps only the real month names.
                    List<string> monthNames = CultureInfo.CurrentCulture.DateTimeFormat.MonthNames.Take(12).ToList();
                    _monthsComboItems = new Dictionary<int, string>();

                    foreach (var month in monthNames)
                    {
                        // Keys are one-based: the first name sits at index 0 and gets key 1, and
                        // the twelfth gets key 12.
                        _monthsComboItems.Add(monthNames.IndexOf(month) + 1, month);
                    }
                }

                return _monthsComboItems;
            }
        }
        #endregion

        public HourlyMachineFinalCostEditViewModel(IEditableListViewModel<HourlyMachineFinalCostModel, HourlyMachineFinalCost> editableListViewModel, int hourlyMachineFinalCostId) : base(editableListViewModel, hourlyMachineFinalCostId)
        {
            // The record is loaded by id through the view model's DbContext, and the model is
            // assigned before InitializeViewModel runs.
            Model = new HourlyMachineFinalCostModel(hourlyMachineFinalCostId, DbContext);
            InitializeViewModel();
        }


        public override async Task<bool> SaveAsync()
        {
            // Save returns the saved entity, or null, which is treated as a failed save.
            HourlyMachineFinalCost save = Model.Save(DbContext);

            if (save != null)
            {
                // The message is enqueued through the window's dispatcher, so the snackbar is
                // touched on the UI thread.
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

        public override async Task CancelAsync()
        {
            // The dialog closes first, on the UI thread, and the entity is reloaded afterwards.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            // A new entity has no stored row yet, so only existing ones are reloaded. ReloadAsync
            // overwrites the tracked entity's values with the stored ones, which discards edits
            // made in the form.
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }

        public override bool CanSave()
        {
            // A machine must be chosen: a MachineId that is null or 0 blocks saving whatever the
            // base checks say.
            return !Model.Entity.MachineId.IsNullOrZero() && base.CanSave();
        }
    }
}
