/*
 * Stores one setting as a name, a resource key, a string value and an optional category, with
 * writes going through the SetProperty call.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A setting of the program: name, value and category.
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
            set { SetProperty(ref _name, value); }
        }

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value); }
        }

        public int? SettingCategoryId
        {
            get { return _settingCategoryId; }
            set { SetProperty(ref _settingCategoryId, value); }
        }

        /// <summary>
        /// The value is always a string, so a caller that keeps a number or a flag here must
        /// convert it.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        /// <summary>
        /// This class does not keep it in step with SettingCategoryId.
        /// </summary>
        public virtual SettingCategory SettingCategory { get; set; }
    }
}
