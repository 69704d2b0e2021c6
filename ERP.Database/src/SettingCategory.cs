/*
 * Stores one settings category with an optional parent id and its own Settings collection. The
 * constructor creates that collection empty, so it is never null on a new object.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A category of settings, in a tree of categories.
    /// </summary>
    public class SettingCategory : BaseEntity
    {
        /// <summary>
        /// Nullable, and there is no parent or child navigation property. The tree can only be
        /// walked by matching this id against other categories' ids.
        /// </summary>
        private int? _fatherSettingCategoryId;
        private string _name;
        private string _nameResourceKey;

        public SettingCategory()
        {
            Settings = new ObservableCollection<Setting>();
        }

        public int? FatherSettingCategoryId
        {
            get { return _fatherSettingCategoryId; }
            set { SetProperty(ref _fatherSettingCategoryId, value); }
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

        public virtual ObservableCollection<Setting> Settings { get; set; }
    }
}
