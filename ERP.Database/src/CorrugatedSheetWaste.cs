using System;

namespace ERP.Database
{
    /// <summary>
    /// The waste percentage for corrugated sheets up to a quantity in square metres.
    /// </summary>
    public class CorrugatedSheetWaste : BaseEntity
    {
        private string _quantityM2;
        private decimal _wastePercentage;

        public string QuantityM2
        {
            get { return _quantityM2; }
            set { SetProperty(ref _quantityM2, value); }
        }

        public decimal WastePercentage
        {
            get { return _wastePercentage; }
            set { SetProperty(ref _wastePercentage, value); }
        }
    }
}
