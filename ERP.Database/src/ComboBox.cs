/*
 * Holds a described list of choices whose items point back to it through ComboBoxId, kept in an
 * observable collection so bound views see items added or removed.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A list of choices with its items.
    /// </summary>
    public class ComboBox : BaseEntity
    {
        private string _description;

        /// <summary>
        /// Starting with an empty collection lets a new list take items before it is saved, without
        /// a null check.
        /// </summary>
        public ComboBox()
        {
            ComboBoxItems = new ObservableCollection<ComboBoxItem>();
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public virtual ObservableCollection<ComboBoxItem> ComboBoxItems { get; set; }
    }
}
