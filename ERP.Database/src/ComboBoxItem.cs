using System;

namespace ERP.Database
{
    /// <summary>
    /// One choice of a list, with its name, resource key and order.
    /// </summary>
    public class ComboBoxItem : BaseEntity
    {
        private int _comboBoxId;
        private string _name;
        private string _nameResourceKey;
        private int _sortIndex;

        public int ComboBoxId
        {
            get { return _comboBoxId; }
            set { SetProperty(ref _comboBoxId, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value); }
        }

        public int SortIndex
        {
            get { return _sortIndex; }
            set { SetProperty(ref _sortIndex, value); }
        }

        public virtual ComboBox ComboBox { get; set; }

        /// <summary>
        /// The navigation properties' names, as include paths.
        /// </summary>
        public static class NavigationProps
        {
            public const string ComboBox = nameof(ComboBoxItem.ComboBox);
        }
    }
}
