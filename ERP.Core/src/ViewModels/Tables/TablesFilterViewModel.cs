using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.Tables
{
    /// <summary>
    /// View model for the filter popup.<br></br>
    /// Defines what properties can be filtered, and not the actual filters.
    /// </summary>
    public class TablesFilterViewModel : BaseFilterViewModel<TableModel, Table>
    {
        #region CONSTRUCTORS & INITIALIZATION

        /// <param name="filter">The delegate to run when filtering occurs</param>
        public TablesFilterViewModel(Action filter) : base(filter)
        {
        }

        #endregion
        #region METHODS

        /// <summary>
        /// Defines which properties can be filtered, will then be displayed at the top of the filter popup.
        /// <inheritdoc/>
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Both fields test the same MixedFilterString, so one typed string is searched in both
            // name and description.
            FilterableFields = new List<FilterableField<Table>>()
            {
                new FilterableField<Table>(table => table.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label")),

                new FilterableField<Table>(table => table.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
            };
        }

        /// <summary>
        /// <inheritdoc/>
        /// NOT IN USE, BUT MUST OVERRIDE
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args) { }

        #endregion
    }
}
