/*
 * Holds one dated price of a codification. The parent id is nullable, and there is no navigation
 * property back to the parent.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The price of a packaging levy codification from a date.
    /// </summary>
    public class ConaiCodificationPrice : BaseEntity
    {
        private int? _conaiCodificationId;
        /// <summary>
        /// Non-nullable, so a new instance holds DateTime.MinValue until it is set. Nothing here
        /// picks the price in force for a given day.
        /// </summary>
        private DateTime _date;
        private decimal _price;

        public int? ConaiCodificationId
        {
            get { return _conaiCodificationId; }
            set { SetProperty(ref _conaiCodificationId, value); }
        }

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }
    }
}
