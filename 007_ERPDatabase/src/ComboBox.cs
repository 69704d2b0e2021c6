using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ComboBox : BaseEntity
    {
        private string _description;

        public ComboBox()
        {
            ComboBoxItems = new ObservableCollection<ComboBoxItem>();
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public virtual ObservableCollection<ComboBoxItem> ComboBoxItems { get; set; }
    }
}
