/*
 * Supplies the lock list's filtering through a cached list of three filterable fields and a lazily
 * built advanced filter control that receives this view model. The field predicates match table
 * name and machine name against the mixed filter text, and the lock's user id against UserId.
 */
using ERP.Core.UserControls.LocksView;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.LocksView
{
    public class LocksViewFilterViewModel : BaseViewFilterViewModel<LockItem>
    {
        private List<FilterableViewField<LockItem>> _filterableFields;
        public override List<FilterableViewField<LockItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    // The lambdas read MixedFilterString and UserId each time they are evaluated,
                    // not when the list is built, so the cached list still reflects later filter
                    // changes.
                    _filterableFields = new List<FilterableViewField<LockItem>> {
                        new FilterableViewField<LockItem>(lockItem => lockItem.TableName.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Counter.Properties.Table.Label"), true),
                        new FilterableViewField<LockItem>(lockItem => lockItem.MachineName.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Lock.Properties.SessionMachine.Label")),
                        new FilterableViewField<LockItem>(lockItem => lockItem.UserId == UserId && UserId != null || UserId == null, App.Resources.GetByKey("Entities.Counter.Properties.Users.Label"), false, true)
                    };
                }
                return _filterableFields;
            }
        }

        private UserControl _advancedFilter;
        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter == null)
                {
                    _advancedFilter = new LocksViewAdvancedFilter(this);
                }
                return _advancedFilter;
            }
        }

        private int? _userId;
        public int? UserId
        {
            get => _userId;
            set
            {
                _userId = value;

                // Raises the change notification on every set, even when the new value equals the
                // old one.
                NotifyPropertyChanged(nameof(UserId));
            }
        }

        public LocksViewFilterViewModel(Func<System.Threading.Tasks.Task> filter) : base(filter)
        {
        }
        public override void InitializeViewModel() { }
    }
}
