using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Setting : BaseEntity
    {
        private string _name;
        private string _nameResourceKey;
        private int? _settingCategoryId;
        private string _value;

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

        public int? SettingCategoryId
        {
            get { return _settingCategoryId; }
            set { SetProperty(ref _settingCategoryId, value, nameof(SettingCategoryId)); }
        }

        public string Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value, nameof(Value)); }
        }

        public virtual SettingCategory SettingCategory { get; set; }
    }
}
