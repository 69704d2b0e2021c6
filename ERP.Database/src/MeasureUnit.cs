using System;

namespace ERP.Database
{
    /// <summary>
    /// A measure unit with its code, type and whether sheet orders may use it.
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

        public bool IsAvailableOnSheetsOrders
        {
            get { return _isAvailableOnSheetsOrders; }
            set { SetProperty(ref _isAvailableOnSheetsOrders, value); }
        }

        public int Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        /// <summary>
        /// Stored Type codes under the names the order rows use (the codes of ERP.Domain's
        /// MeasureUnitTypeEnum: unit 0, metre 2, square metre 4, kilogram 7).
        /// </summary>
        public static class MeasureUnitType
        {
            public const int PIECES = 0;
            public const int Length = 2;
            public const int Area = 4;
            public const int SQUAREMETER = 4;
            public const int CONAIWEIGHT = 7;
        }

        /// <summary>
        /// Stored Type codes under the names the purchase rows use.
        /// </summary>
        public static class MeasureUnitTypes
        {
            public const int Surface = 4;
        }
    }

    /// <summary>
    /// Stored MeasureUnit.Type codes under the names the screens use (the codes of ERP.Domain's
    /// MeasureUnitTypeEnum: unit 0, square metre 4, kilogram 7).
    /// </summary>
    public static class MeasureUnitTypes
    {
        public const int Count = 0;
        public const int Unidad = 0;
        public const int Area = 4;
        public const int Kg = 7;
        public const int Weight = 7;
        public const int ManufacturingKGConstantValue = 7;
    }
}
