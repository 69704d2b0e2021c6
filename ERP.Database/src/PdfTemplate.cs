/*
 * Names a PDF template tied to a required table and a type, with the type also linked as a combo
 * box item. TableId pairs with Table; TypeId is a required int, while TypeIdComboBoxItemId is
 * optional and pairs with TypeIdComboBoxItem.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A PDF template of a table, with its type.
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
            set { SetProperty(ref _name, value); }
        }

        public int TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value); }
        }

        public int TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value); }
        }

        public int? TypeIdComboBoxItemId
        {
            get { return _typeIdComboBoxItemId; }
            set { SetProperty(ref _typeIdComboBoxItemId, value); }
        }

        public virtual Table Table { get; set; }
        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
    }
}
