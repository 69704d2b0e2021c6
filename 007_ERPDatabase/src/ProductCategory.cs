using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ProductCategory : BaseEntity
    {
        private string _code;
        private string _customsTariffCode;
        private string _description;
        private bool _excludeFromInventory;
        private string _externalCode;
        private bool _isThirdParty;
        private bool _isValueCalculated;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string CustomsTariffCode
        {
            get { return _customsTariffCode; }
            set { SetProperty(ref _customsTariffCode, value, nameof(CustomsTariffCode)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public bool ExcludeFromInventory
        {
            get { return _excludeFromInventory; }
            set { SetProperty(ref _excludeFromInventory, value, nameof(ExcludeFromInventory)); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value, nameof(ExternalCode)); }
        }

        public bool IsThirdParty
        {
            get { return _isThirdParty; }
            set { SetProperty(ref _isThirdParty, value, nameof(IsThirdParty)); }
        }

        public bool IsValueCalculated
        {
            get { return _isValueCalculated; }
            set { SetProperty(ref _isValueCalculated, value, nameof(IsValueCalculated)); }
        }
    }
}
