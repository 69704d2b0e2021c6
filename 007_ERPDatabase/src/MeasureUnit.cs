using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class MeasureUnit : BaseEntity
    {
        private string _code;
        private string _description;
        private string _externalCode;
        private bool _isAvailableOnSheetsOrders;
        private int _type;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value, nameof(ExternalCode)); }
        }

        public bool IsAvailableOnSheetsOrders
        {
            get { return _isAvailableOnSheetsOrders; }
            set { SetProperty(ref _isAvailableOnSheetsOrders, value, nameof(IsAvailableOnSheetsOrders)); }
        }

        public int Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, nameof(Type)); }
        }
    }
}
