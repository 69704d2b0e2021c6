/*
 * Backs the dialog that creates an hourly machine final cost. It supplies three choice lists:
 * machines, machine processings and calendar months. Each list is built once on first read and
 * cached. It then saves through the model's own Save with this view model's DbContext and reports
 * the outcome in the window's snackbar. Saving is enabled only once the machine check and the base
 * checks both pass.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class HourlyMachineFinalCostAddViewModel : BaseAddViewModel<HourlyMachineFinalCostModel, HourlyMachineFinalCost>
    {
        private Dictionary<int, string> _machinesComboItems = null;
        private Dictionary<int, string> _machineProcessingsComboItems = null;
        private Dictionary<int, string> _monthsComboItems = null;

        public Dictionary<int, string> MachinesComboItems
        {
            get 
            {
                if (this._machinesComboItems is null)
                {
                    using (var machineModel = new MachineModel())
                    {
                        this._machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return this._machinesComboItems;
            }
        }

        public Dictionary<int, string> MachineProcessingsComboItems
        {
            get
            {
                if (this._machineProcessingsComboItems is null)
                {
                    using (var machineProcessingModel = new MachineProcessingModel())
                    {
                        // Labels join code and description, so a processing with Code P1 and
                        // Description Cut is shown as P1 - Cut.
                        this._machineProcessingsComboItems = machineProcessingModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = $"{x.Code} - {x.Description}" })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return this._machineProcessingsComboItems;
            }
        }

        public Dictionary<int, string> MonthsComboItems
        {
            get
            {
                if (this._monthsComboItems is null)
                {
                    // Names follow the culture current at first read and are not rebuilt if the
                    // culture changes later.
                    var culture = System.Globalization.CultureInfo.CurrentCulture;

                    // MonthNames has 13 entries to allow calendars with a thirteenth month;
                    // Take(12) keeps only the first twelve.
                    var monthNames = culture.DateTimeFormat.MonthNames
                        .Take(12)
                        .ToList();

                    this._monthsComboItems = new Dictionary<int, string>();
                    foreach (var month in monthNames)
                    {
                        // Keys run from 1 to 12: the first name sits at index 0 and gets key 1,
                        // and the twelfth gets key 12.
                        var index = monthNames.IndexOf(month) + 1;
                        this._monthsComboItems.Add(index, month);
                    }
                }

                return this._monthsComboItems;
            }
        }

        public HourlyMachineFinalCostAddViewModel(IEditableListViewModel<HourlyMachineFinalCostModel, HourlyMachineFinalCost> editableListViewModel, HourlyMachineFinalCostModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // Model.Save returns the saved entity, or null when saving fails; that result decides
            // both the message and the return value.
            var entity = this.Model.Save(this.DbContext);
            if (entity is not null)
            {
                // Enqueue runs through the window's dispatcher so the snackbar is touched on the
                // UI thread.
                this.Window.Dispatcher.Invoke(
                    () => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(
                    () => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)));

                return false;
            }
        }

        /// <inheritdoc/>
        public override bool CanSave()
        {
            // The machine check comes first, so base.CanSave runs only once MachineId passes
            // IsNullOrZero.
            return !MathExtensions.IsNullOrZero(this.Model.Entity.MachineId) && base.CanSave();
        }
    }
}
