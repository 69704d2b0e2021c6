/*
 * Holds one product category: codes, a description and three boolean flags. Each setter passes its
 * private field by reference to SetProperty from BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A product category with its codes and stock and valuation flags.
    /// </summary>
    public class ProductCategory : BaseEntity
    {
        /// <summary>
        /// Code and ExternalCode are independent strings and may both be null; this class checks no
        /// uniqueness between them.
        /// </summary>
        private string _code;
        private string _customsTariffCode;
        private string _description;
        /// <summary>
        /// The three flags are plain bools, so a new category has ExcludeFromInventory,
        /// IsThirdParty and IsValueCalculated all false until they are set.
        /// </summary>
        private bool _excludeFromInventory;
        private string _externalCode;
        private bool _isThirdParty;
        private bool _isValueCalculated;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        /// <summary>
        /// CustomsTariffCode here is stored on its own; Product has a field of the same name, and
        /// nothing in either class copies one into the other.
        /// </summary>
        public string CustomsTariffCode
        {
            get { return _customsTariffCode; }
            set { SetProperty(ref _customsTariffCode, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public bool ExcludeFromInventory
        {
            get { return _excludeFromInventory; }
            set { SetProperty(ref _excludeFromInventory, value); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value); }
        }

        public bool IsThirdParty
        {
            get { return _isThirdParty; }
            set { SetProperty(ref _isThirdParty, value); }
        }

        public bool IsValueCalculated
        {
            get { return _isValueCalculated; }
            set { SetProperty(ref _isValueCalculated, value); }
        }
    }
}
