/*
 * Sets up the search for project statuses. InitializeViewModel replaces FilterableFields with two
 * text fields, which match rows whose code or description contains MixedFilterString. The
 * culture-change handler does nothing. No filter model or advanced filter is built, and the
 * shouldLoadAdvancedFilters argument is ignored.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ProjectStatusFilterViewModel : BaseFilterViewModel<ProjectStatusModel, ProjectStatus>
    {
        public ProjectStatusFilterViewModel(Action filter) : base(filter)
        {

        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each predicate reads MixedFilterString when it is evaluated, not when this list is
            // built, so later edits to the search text apply without rebuilding the fields.
            FilterableFields = new List<FilterableField<ProjectStatus>>
            {
                new FilterableField<ProjectStatus>(
                    projectStatus => projectStatus.Code.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
                    true,
                    false,
                    null),

                new FilterableField<ProjectStatus>(
                    projectStatus => projectStatus.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),
                    false,
                    false,
                    null)
            };
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }
    }
}
