/*
 * Sets up filtering of locks with a simple text field on the table name and an advanced field on
 * the session's user. The advanced field is edited through a LocksAdvancedFilter bound to this
 * view model. Both predicates read their values when they run. The user predicate reads a
 * LockFilterModel, and that same instance is stored as FilterModel.
 */
namespace ERP.Core.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using ERP.Core.Models;
    using ERP.Core.UserControls.Locks;
    using ERP.Database;

    public class LocksFilterViewModel : BaseFilterViewModel<LockModel, Database.Lock>
    {
        public LocksFilterViewModel(Action filter)
            : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            this.AdvancedFilter = new LocksAdvancedFilter(this);
            this.HasCustomFilterableExpression = true;
            var filterModel = new LockFilterModel(null);
            this.FilterableFields = new List<FilterableField<Database.Lock>>()
            {
                new FilterableField<Database.Lock>(
                    predicate: _lock => _lock.Table.Name.Contains(MixedFilterString),
                    fieldDisplayName: App.Resources.GetByKey("Entities.Counter.Properties.Table.Label"),
                    isActive: true,
                    isAdvanced: false),
                new FilterableField<Database.Lock>(
                    predicate: _lock => (_lock.Session.UserId == filterModel.UserId) && filterModel.UserId != null || filterModel.UserId == null,
                    fieldDisplayName: App.Resources.GetByKey("Entities.Counter.Properties.Users.Label"),
                    isActive: true,
                    isAdvanced: true),
            };

            this.FilterModel = filterModel;
        }

        /// <inheritdoc/>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        public override void UpdateFilterableFields()
        {
            var filterModel = (LockFilterModel)this.FilterModel;
        }
    }
}
