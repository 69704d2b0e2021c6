/*
 * Defines the search fields for the machine list. Each field matches MixedFilterString as a
 * substring of the code, the description, or the printing, painting or gluing unit count.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace ERP.Core.ViewModels
{
    internal class MachinesFilterViewModel : BaseFilterViewModel<MachineModel, Machine>
    {
        public MachinesFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }

        /// <summary>
        /// FilterableFields is rebuilt on each call. The lambdas read MixedFilterString when the
        /// query runs, not when the list is built.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Unit counts are turned into text before matching, so searching "2" also matches 12
            // or 20 units. Only code and description are passed true as their third argument.
            FilterableFields = new List<FilterableField<Machine>>()
            {
                new FilterableField<Machine>(Machine => Machine.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                new FilterableField<Machine>(Machine => Machine.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
                new FilterableField<Machine>(Machine => Machine.PrintingUnits.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.Machine.Properties.PrintingUnits.Label")),
                new FilterableField<Machine>(Machine => Machine.PaintingUnits.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.Machine.Properties.PaintingUnits.Label")),
                new FilterableField<Machine>(Machine => Machine.GluingUnits.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.Machine.Properties.GluingUnits.Label")),
            };
        }
    }
}
