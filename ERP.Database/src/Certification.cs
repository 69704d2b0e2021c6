/*
 * Stores a certification's code, description, percentage and type. The type is kept both as a
 * required TypeId and as an optional link to a ComboBoxItem.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A product certification with its code, description, percentage and type.
    /// </summary>
    public class Certification : BaseEntity
    {
        private string _code;
        private string _description;
        /// <summary>
        /// Percentage is stored as given, with no range check in the setter.
        /// </summary>
        private decimal _percentage;
        private int _typeId;
        /// <summary>
        /// TypeIdComboBoxItemId and TypeId are set separately, so changing one leaves the other
        /// unchanged. TypeIdComboBoxItem is the navigation for the nullable id.
        /// </summary>
        private int? _typeIdComboBoxItemId;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public decimal Percentage
        {
            get { return _percentage; }
            set { SetProperty(ref _percentage, value); }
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

        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
    }
}
