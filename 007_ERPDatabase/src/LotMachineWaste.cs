using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class LotMachineWaste : BaseEntity
    {
        private decimal _wastePercent;
        private decimal _quantity;

        public decimal WastePercent
        {
            get { return _wastePercent; }
            set { SetProperty(ref _wastePercent, value, nameof(WastePercent)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }
    }
}
