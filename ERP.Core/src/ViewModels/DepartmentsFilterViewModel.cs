/*
 * Builds the filter fields for the department list: code and description predicates that match on
 * MixedFilterString. Code is marked active and description explicitly inactive.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Core.ViewModels
{
    public class DepartmentsFilterViewModel : BaseFilterViewModel<DepartmentModel, Department>
    {
        public DepartmentsFilterViewModel(Action filter) : base(filter)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Replaces any earlier list on each call. Labels are resolved once here through
            // App.Resources.
            FilterableFields = new List<FilterableField<Department>>()
            {
                new FilterableField<Department>(department => department.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), isActive: true),
                new FilterableField<Department>(department => department.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), isActive: false)
            };
        }

        /// <summary>
        /// Left empty, so labels built in InitializeViewModel stay in the culture they were created
        /// with.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
