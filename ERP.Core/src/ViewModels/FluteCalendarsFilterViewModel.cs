/*
 * Sets up filtering for flute calendars. Free text is matched against the supplier name and the
 * machine description, and supplier, machine and flute definition choices are held in a
 * FluteCalendarFilterModel. InitializeViewModel builds the field list and then publishes that same
 * filter model object through FilterModel, so id values set on it later are seen by the captured
 * expressions.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.FluteCalendars;
using ERP.Database;
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class FluteCalendarsFilterViewModel : BaseFilterViewModel<FluteCalendarModel, FluteCalendar>
    {
        public FluteCalendarsFilterViewModel(Action filter)
            : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The advanced filter panel is created only when requested; otherwise AdvancedFilter
            // keeps whatever it held.
            if (shouldLoadAdvancedFilters)
                AdvancedFilter = new FluteCalendarsAdvancedFilter(this);

            var filterModel = new FluteCalendarFilterModel();

            FilterableFields = new System.Collections.Generic.List<FilterableField<FluteCalendar>>
            {
                new FilterableField<FluteCalendar>(FluteCalendar => FluteCalendar.Supplier.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Supplier.Properties.Name1.Label")),
                new FilterableField<FluteCalendar>(FluteCalendar => FluteCalendar.Machine.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Machine.Properties.Description.Label")),

                new FilterableField<FluteCalendar>(FluteCalendar => FluteCalendar.SupplierId == filterModel.SupplierId && filterModel.SupplierId != null || filterModel.SupplierId == null, App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label"), false, true),
                new FilterableField<FluteCalendar>(FluteCalendar => FluteCalendar.MachineId == filterModel.MachineId && filterModel.MachineId != null || filterModel.MachineId == null, App.Resources.GetByKey("Boms.TabControls.Machines.Label"), false, true),
                new FilterableField<FluteCalendar>(FluteCalendar => FluteCalendar.FluteDefinitionId == filterModel.FluteDefinitionId && filterModel.FluteDefinitionId != null || filterModel.FluteDefinitionId == null, App.Resources.GetByKey("Entities.FluteDefinition.Properties.FluteDefinition.Label"), false, true),
            };

            FilterModel = filterModel;
        }

        /// <summary>
        /// Left empty, so a culture change does no work in this view model.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
