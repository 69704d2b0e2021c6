using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class SettingCategory : BaseEntity
    {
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
            set { SetProperty(ref _fatherSettingCategoryId, value, nameof(FatherSettingCategoryId)); }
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

        public virtual ObservableCollection<Setting> Settings { get; set; }
    }
}
