/*
 * Supplies the quick filter for roles: a single rule that matches MixedFilterString as a substring
 * of the role name, labelled with the generic Name resource.
 */
using System;
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database.Authentication;

using Role = ERP.Database.Authentication.Role ;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// RolesFilterViewModel viewmodel.
    /// </summary>
    internal class RolesFilterViewModel : BaseFilterViewModel<RoleModel, Role>
    {
        #region Public Constructors

        /// <summary>
        /// Constructor for RolesFilterViewModel.
        /// </summary>
        public RolesFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Filters field values saved
        /// </summary>
        public override void InitializeViewModel(Boolean shouldLoadAdvancedFilters = true)
        {
            // Rebuilds the whole FilterableFields list on each call, so repeated initialization
            // replaces the rules instead of appending to them.
            FilterableFields = new List<FilterableField<Role>>
            {
                new FilterableField<Role>(role => role.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label"))
            };
        }

        #endregion Public Methods
    }
}
