using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View Model for filtering system status list.
    /// Extends the BaseFilterViewModel class.
    /// </summary>
    internal class SystemStatusFilterViewModel : BaseFilterViewModel<SystemStatusModel, SystemStatus>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filterAction">The filter action.</param>
        public SystemStatusFilterViewModel(Action filterAction) : base(filterAction, true)
        {
            return;
        }

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each field matches when its column contains the shared filter text, so one search
            // string is tried against code and description.
            this.FilterableFields = new List<FilterableField<SystemStatus>>()
            {
                new FilterableField<SystemStatus>(systemStatus => systemStatus.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<SystemStatus>(systemStatus => systemStatus.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
            };

            return;
        }
    }
}
