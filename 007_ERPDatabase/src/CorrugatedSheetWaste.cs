using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class CorrugatedSheetWaste : BaseEntity
    {
        private string _quantityM2;
        private decimal _wastePercentage;

        public string QuantityM2
        {
            get { return _quantityM2; }
            set { SetProperty(ref _quantityM2, value, nameof(QuantityM2)); }
        }

        public decimal WastePercentage
        {
            get { return _wastePercentage; }
            set { SetProperty(ref _wastePercentage, value, nameof(WastePercentage)); }
        }
    }
}
