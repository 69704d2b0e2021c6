using ERP.Database.DynaSearchs;
using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ERP.Core.ViewModels.Base
{
    /// <summary>
    /// One criterion of a search list's filter: a predicate on the search row and how it takes
    /// part. A plain field matches the typed text while it is ticked (<see cref="IsActive"/>); a
    /// field active by default (<see cref="IsAdvanced"/>) is a condition of the advanced filter
    /// and always applies; fields sharing a <see cref="Group"/> are ORed together while ticked.
    /// </summary>
    public class FilterableDynaSearchField<DynaSearchItem> : INotifyPropertyChangedExtension
        where DynaSearchItem : BaseDynaSearchItem
    {
        private bool _isActive;

        public Expression<Func<DynaSearchItem, bool>> Predicate { get; set; }
        public string FieldDisplayName { get; set; }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                NotifyPropertyChanged(nameof(IsActive));
            }
        }

        public bool IsAdvanced { get; set; }

        public string Group { get; set; }

        public FilterableDynaSearchField(Expression<Func<DynaSearchItem, bool>> predicate, string fieldDisplayName = null, bool isShownByDefault = false, bool activeByDefault = false, string groupedFilterKey = null)
        {
            Predicate = predicate;
            FieldDisplayName = fieldDisplayName;
            IsActive = isShownByDefault;
            IsAdvanced = activeByDefault;
            Group = groupedFilterKey;
        }

        public FilterableDynaSearchField(Expression<Func<DynaSearchItem, bool>> predicate, string fieldDisplayName, bool loadByDefault, bool activeByDefault)
            : this(predicate, fieldDisplayName, loadByDefault, activeByDefault, null)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
