/*
 * Describes a payment method by code, description and external code, with two discounts, flags for
 * being the default for customers or for suppliers, and which bank information is printed for each
 * side. Each printed bank information choice is stored twice, as an id and as a combo box item id
 * with its ComboBoxItem navigation. All setters go through SetProperty from BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A payment method: code, discounts, default flags and which bank details are printed.
    /// </summary>
    public class PaymentMethod : BaseEntity
    {
        private string _code;
        private string _description;
        private decimal _discount1;
        private decimal _discount2;
        private string _externalCode;
        private bool _isCustomerDefault;
        private bool _isSupplierDefault;
        private int? _printedCustomerBankInformationsId;
        private int? _printedCustomerBankInformationsIdComboBoxItemId;
        private int? _printedSupplierBankInformationsId;
        private int? _printedSupplierBankInformationsIdComboBoxItemId;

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

        /// <summary>
        /// Non-nullable decimals, so an unset discount reads 0 rather than null.
        /// </summary>
        public decimal Discount1
        {
            get { return _discount1; }
            set { SetProperty(ref _discount1, value); }
        }

        public decimal Discount2
        {
            get { return _discount2; }
            set { SetProperty(ref _discount2, value); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value); }
        }

        /// <summary>
        /// Plain flags; this class enforces nothing about how many payment methods carry either
        /// one, so callers that pick a default must decide what to do when several are set.
        /// </summary>
        public bool IsCustomerDefault
        {
            get { return _isCustomerDefault; }
            set { SetProperty(ref _isCustomerDefault, value); }
        }

        public bool IsSupplierDefault
        {
            get { return _isSupplierDefault; }
            set { SetProperty(ref _isSupplierDefault, value); }
        }

        /// <summary>
        /// Optional for both the customer and supplier sides; null leaves no bank information
        /// choice recorded for that side. The ComboBoxItemId beside each one links its ComboBoxItem
        /// separately.
        /// </summary>
        public int? PrintedCustomerBankInformationsId
        {
            get { return _printedCustomerBankInformationsId; }
            set { SetProperty(ref _printedCustomerBankInformationsId, value); }
        }

        public int? PrintedCustomerBankInformationsIdComboBoxItemId
        {
            get { return _printedCustomerBankInformationsIdComboBoxItemId; }
            set { SetProperty(ref _printedCustomerBankInformationsIdComboBoxItemId, value); }
        }

        public int? PrintedSupplierBankInformationsId
        {
            get { return _printedSupplierBankInformationsId; }
            set { SetProperty(ref _printedSupplierBankInformationsId, value); }
        }

        public int? PrintedSupplierBankInformationsIdComboBoxItemId
        {
            get { return _printedSupplierBankInformationsIdComboBoxItemId; }
            set { SetProperty(ref _printedSupplierBankInformationsIdComboBoxItemId, value); }
        }

        public virtual ComboBoxItem PrintedCustomerBankInformationsIdComboBoxItem { get; set; }
        public virtual ComboBoxItem PrintedSupplierBankInformationsIdComboBoxItem { get; set; }
    }
}
