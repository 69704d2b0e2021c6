/*
 * Represents one switchable filter over view items: a predicate, a display name and an active
 * flag. ShouldRun decides whether the filter applies, and property-change events plus two optional
 * callbacks report each change of the flag.
 */
using ERP.Database.Views;
using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ERP.Core.ViewModels
{
    public class FilterableViewField<ViewItem> : INotifyPropertyChangedExtension
        where ViewItem : BaseViewItem
    {
        private bool _isActive;

        /// <summary>
        /// Kept as an expression tree rather than a compiled delegate.
        /// </summary>
        public Expression<Func<ViewItem, bool>> Predicate { get; set; }
        public string FieldDisplayName { get; set; }
        /// <summary>
        /// When IsActive is set to true, if OnIsActiveChanged is Defined exucte that function
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            // The callbacks run before _isActive is stored, so they still read the old value
            // through the getter. OnIsActiveChanged fires only when setting true and receives
            // FieldDisplayName. NotifyIsActiveChanged fires on every set, even when the value is
            // unchanged. For example, setting false twice calls it twice with false.
            // PropertyChanged then reports "IsActive".
            set
            {
                if (value && OnIsActiveChanged is not null)
                {
                    OnIsActiveChanged(FieldDisplayName);

                }
                if (NotifyIsActiveChanged is not null)
                {
                    NotifyIsActiveChanged(value);
                }
                _isActive = value;
                NotifyPropertyChanged();
            }
        }
        public bool IsAdvanced { get; set; }
        /// <summary>
        /// similar to IsActive, function instead of bool
        /// </summary>
        public Func<bool> ShouldRun { get; set; }
        /// <summary>
        /// Should Filters Be displayed Together. Similar to FilterLogic.And, FilterLogic.Or. Default is null
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// What should Happen when some one Changes the Filter
        /// </summary>
        public Action<string> OnIsActiveChanged { get; set; }
        /// <summary>
        /// Notify the IsChanges
        /// </summary>
        public Action<bool> NotifyIsActiveChanged { get; set; }


        public FilterableViewField(Expression<Func<ViewItem, bool>> predicate, string fieldDisplayName, bool isActive = true, bool isAdvanced = false, string group = null, Action<string> onIsActiveChanged = null, Action<bool> notifyIsActiceChanged = null)
        {
            // Reads IsActive at call time, so later toggles of IsActive change what ShouldRun
            // returns.
            ShouldRun = () => IsActive;
            Predicate = predicate;
            FieldDisplayName = fieldDisplayName;
            // IsActive is assigned while both callback properties are still null, so constructing
            // a field never invokes them. Only later sets do.
            IsActive = isActive;
            IsAdvanced = isAdvanced;
            Group=group;
            NotifyIsActiveChanged = notifyIsActiceChanged;
            OnIsActiveChanged = onIsActiveChanged;
        }

        public FilterableViewField(Func<bool> shouldRun, Expression<Func<ViewItem, bool>> predicate, string fieldDisplayName, bool isActive = true, bool isAdvanced = false, string group = null, Action<string> onIsActiveChanged = null, Action<bool> notifyIsActiceChanged = null)
        {
            // A supplied shouldRun stays separate from IsActive, so toggling IsActive does not
            // change this field's ShouldRun.
            ShouldRun = shouldRun;
            Predicate = predicate;
            FieldDisplayName = fieldDisplayName;
            IsActive = isActive;
            IsAdvanced = isAdvanced;
            Group=group;
            NotifyIsActiveChanged = notifyIsActiceChanged;
            OnIsActiveChanged = onIsActiveChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so a call from the IsActive
        /// setter raises PropertyChanged for "IsActive".
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


    }


}
