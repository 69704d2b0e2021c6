/*
 * Stores one price of a sales order row from an effective date; the row id is required and the
 * user is optional. Writes go through the SetProperty call and nothing is computed. Because
 * EffectiveDate is not nullable, a record never given a date holds DateTime.MinValue.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A price of a sales order row from a date, set by a user.
    /// </summary>
    public class SalesOrderRowPrice : BaseEntity
    {
        private DateTime _effectiveDate;
        private int _salesOrderRowId;
        private int? _userId;
        private decimal _price;

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value); }
        }

        public int SalesOrderRowId
        {
            get { return _salesOrderRowId; }
            set { SetProperty(ref _salesOrderRowId, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }
    }
}
