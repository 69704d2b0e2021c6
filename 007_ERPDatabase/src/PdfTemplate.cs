using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class PdfTemplate : BaseEntity
    {
        private string _name;
        private int _tableId;
        private int _typeId;
        private int? _typeIdComboBoxItemId;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public int TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value, nameof(TableId)); }
        }

        public int TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value, nameof(TypeId)); }
        }

        public int? TypeIdComboBoxItemId
        {
            get { return _typeIdComboBoxItemId; }
            set { SetProperty(ref _typeIdComboBoxItemId, value, nameof(TypeIdComboBoxItemId)); }
        }

        public virtual Table Table { get; set; }
        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
    }
}
