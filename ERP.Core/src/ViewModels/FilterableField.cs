/*
 * Holds one filter criterion: a predicate, a display name, whether it is active, whether it is
 * advanced and an optional group name. Only IsActive raises PropertyChanged, so bindings follow
 * activation changes but not later changes to the other properties.
 */
using ERP.Database;
using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// One selectable criterion: a predicate plus how it combines, being advanced (always ANDed
    /// alone) or in a Group (ORed with the same group).
    /// </summary>
    public class FilterableField<Entity> : INotifyPropertyChangedExtension
        where Entity : BaseEntity
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        public Expression<Func<Entity, bool>> Predicate { get; set; }
        public string FieldDisplayName { get; set; }

        private bool _isActive;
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


        /// <summary>
        /// A field starts active, not advanced and with no group unless the caller passes other
        /// values.
        /// </summary>
        public FilterableField(Expression<Func<Entity, bool>> predicate, string fieldDisplayName, bool isActive = true, bool isAdvanced = false, string group = null)
        {
            this.Predicate = predicate;
            this.FieldDisplayName = fieldDisplayName;
            this.IsActive = isActive;
            this.IsAdvanced = isAdvanced;
            this.Group = group;
        }

        /// <summary>
        /// CallerMemberName supplies the property name when this is called from a setter without an
        /// argument.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
