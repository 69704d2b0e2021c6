/*
 * Records one integer value taken at a date, optionally linked to a product. The Product reference
 * is held apart from ProductId, and setting one does not update the other in this class.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A reading of a value for a product at a date.
    /// </summary>
    public class MachineReading : BaseEntity
    {
        private DateTime _date;
        private int? _productId;
        private int _value;

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        public virtual Product Product { get; set; }
    }
}
