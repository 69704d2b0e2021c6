/*
 * Builds the filter for user secure fields. InitializeViewModel lists three filterable conditions:
 * the secure field name against the mixed filter text, the user, and the role. The user and role
 * ids are read from the lazily created UserSecureFieldFilterModel. The lambdas capture that filter
 * model object, so ids set on it later through the advanced filter control are seen each time the
 * expressions run. FilterModel and AdvancedFilter each create their object on first read and
 * return the same one afterwards.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.UserSecureFields;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class UserSecureFieldsFilterViewModel : BaseFilterViewModel<UserSecureFieldModel, UserSecureField>
    {
        private BaseFilterModel<UserSecureField, IGenericTable<ITableField>> _filterModel = null;
        private System.Windows.Controls.UserControl _advancedFilter = null;

        public UserSecureFieldsFilterViewModel(Action filter) : base(filter, true) { }

        /// <summary>
        /// Método de inicialização da FilterViewModel
        /// </summary>
        /// <param name="shouldLoadAdvancedFilters"></param>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            var filterModel = (UserSecureFieldFilterModel)FilterModel;
            // Each id condition passes every row when its id is null, because && binds before ||.
            // For example, UserId 3 keeps only rows whose UserId is 3, while a null UserId keeps
            // all rows.
            FilterableFields = new List<FilterableField<UserSecureField>>
            {
                new FilterableField<UserSecureField>(userSecureField => userSecureField.SecureField.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.SecureField.Properties.SecureField.Label"), true, false),
                new FilterableField<UserSecureField>(userSecureField => userSecureField.UserId == filterModel.UserId && filterModel.UserId != null || filterModel.UserId == null, App.Resources.GetByKey("Entities.UsersTableFieldApplicationFunctionalities.Properties.User.Label"), true, true),
                new FilterableField<UserSecureField>(userSecureField => userSecureField.RoleId == filterModel.RoleId && filterModel.RoleId != null || filterModel.RoleId == null, App.Resources.GetByKey("Entities.Rules.Properties.Role.Label"), false, true),
            };

            FilterModel = filterModel;

            AdvancedFilter = new UserSecureFieldAdvancedFilter(this);
        }

        /// <summary>
        /// Método de inicialização da FilterModel
        /// </summary>
        public override BaseFilterModel<UserSecureField, IGenericTable<ITableField>> FilterModel 
        { 
            get 
            {
                // Created once and cached, so the cast in InitializeViewModel and the lambdas all
                // refer to the same filter model instance.
                if (_filterModel == null)
                {
                    _filterModel = new UserSecureFieldFilterModel(null);
                }
                return _filterModel;
            }
        }

        /// <summary>
        /// Método de inicialização da AdvancedFilter
        /// </summary>
        public override System.Windows.Controls.UserControl AdvancedFilter
        {
            get
            {
                if(_advancedFilter == null)
                {
                    _advancedFilter = new UserSecureFieldAdvancedFilter(this);
                }
                return _advancedFilter;
            }
        }

        /// <summary>
        /// Overridden with an empty body, so culture changes do nothing in this filter.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args) { }
    }
}
