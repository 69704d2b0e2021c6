/*
 * Defines the user list filter as one filterable field that matches users whose username contains
 * the mixed filter string, labelled with the localized username text.
 */
using System;
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Database.Authentication;

namespace ERP.Core.ViewModels
{
    internal class UsersFilterViewModel : BaseFilterViewModel<UserModel, User>
    {
        #region Constructors

        public UsersFilterViewModel(Action filterAction) : base(filterAction)
        {
        }

        #endregion

        #region Methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Replaces the field list on each initialization; the advanced-filters flag is
            // ignored.
            FilterableFields = new List<FilterableField<User>>
            {
                new FilterableField<User>(
                    user => user.Username.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Users.Properties.Username.Label"), true, false, null)
            };
        }

        #endregion
    }
}
