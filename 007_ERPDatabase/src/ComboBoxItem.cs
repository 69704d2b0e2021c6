using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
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
            set { SetProperty(ref _comboBoxId, value, nameof(ComboBoxId)); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value, nameof(NameResourceKey)); }
        }

        public int SortIndex
        {
            get { return _sortIndex; }
            set { SetProperty(ref _sortIndex, value, nameof(SortIndex)); }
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
