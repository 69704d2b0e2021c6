/*
 * Defines one VAT entity with an internal code, an external code, a description, a decimal
 * percentage and a default flag, each set through the base class's SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A VAT rate with its code, percentage and default flag.
    /// </summary>
    public class Vat : BaseEntity
    {
        private string _code;
        private string _description;
        private string _externalCode;
        /// <summary>
        /// IsDefault is a plain flag; nothing here stops several rates from being marked default at
        /// once.
        /// </summary>
        private bool _isDefault;
        /// <summary>
        /// Stored as decimal for exact base-10 values; its range is not checked here.
        /// </summary>
        private decimal _percentage;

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

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }

        public decimal Percentage
        {
            get { return _percentage; }
            set { SetProperty(ref _percentage, value); }
        }
    }
}
