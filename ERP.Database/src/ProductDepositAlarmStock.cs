/*
 * Keeps the stock thresholds of one product in one deposit: a deposit key, a product key and two
 * optional levels, each written through the inherited SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The alarm and minimum stock of a product in a deposit.
    /// </summary>
    public class ProductDepositAlarmStock : BaseEntity
    {
        private int _depositId;
        private int _productId;
        /// <summary>
        /// Both levels are nullable, so a level that was never set stays null and is distinct from
        /// a level of zero.
        /// </summary>
        private decimal? _alarmStock;
        private decimal? _minimumStock;

        public int DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public decimal? AlarmStock
        {
            get { return _alarmStock; }
            set { SetProperty(ref _alarmStock, value); }
        }

        public decimal? MinimumStock
        {
            get { return _minimumStock; }
            set { SetProperty(ref _minimumStock, value); }
        }
    }
}
