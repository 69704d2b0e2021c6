using System;

namespace ERP.Database
{
    /// <summary>
    /// The waste percentage of a machine up to a lot quantity.
    /// </summary>
    public class LotMachineWaste : BaseEntity
    {
        private decimal _wastePercent;
        private decimal _quantity;

        public decimal WastePercent
        {
            get { return _wastePercent; }
            set { SetProperty(ref _wastePercent, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }
    }
}
