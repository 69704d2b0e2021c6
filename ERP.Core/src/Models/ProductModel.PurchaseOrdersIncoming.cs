/*
 * Computes how much of a product is still to arrive on open purchase orders, split into time
 * windows with matching labels, plus stock-warning flags. Each window property runs its own
 * database query when read, and the incoming total reads every window again. A stock warning is
 * computed once in the background and kept until replaced.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.Models
{
    public partial class ProductModel : BaseModel<Product, IGenericTable<ITableField>>
    {
        public NotifyTaskCompletion<Dictionary<string, object>> StockWarning
        {
            get
            {
                // Created lazily on first read, so the background computation starts only when
                // something asks for the warning; the out value is discarded.
                if (_stockWarning == null)
                    _stockWarning = new NotifyTaskCompletion<Dictionary<string, object>>(Task.Run(() => _getStockWarning(out var _)));

                return _stockWarning;
            }
            set
            {
                _stockWarning = value;
                // Raising the change lets bound views pick up a replaced warning.
                NotifyPropertyChanged(nameof(StockWarning));
            }
        }

        private decimal PurchaseOrderRowsBetweenDates(DateTime? firstDayDate, DateTime? lastDayDate)
        {
            // Each call opens and disposes its own context, so every read of a window property
            // hits the database.
            using (ErpDatabaseContainer database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Keeps open, undeleted rows of this product whose latest undeleted arrival ships
                // within the bounds; a null bound leaves that side unlimited. No tracking is
                // needed because the rows are only read.
                var rows = database.PurchaseOrderRows.Include("Arrivals")
                                               .Include("PurchaseOrder")
                                               .Include("ProductTransactionRows")
                                               .Where(x => x.ProductId == Entity.Id
                                                        && !x.IsDeleted
                                                        && !x.IsClosed
                                                        && (firstDayDate == null || (firstDayDate != null && x.Arrivals.Where(xxx => !xxx.IsDeleted).Max(xx => xx.ShippingDate) >= firstDayDate))
                                                        && (lastDayDate == null || (lastDayDate != null && x.Arrivals.Where(xxx => !xxx.IsDeleted).Max(xx => xx.ShippingDate) <= lastDayDate)))
                                               .AsNoTracking()
                                               .ToList();

                // Remaining quantity is the ordered amounts minus undeleted transaction
                // quantities, e.g. rows of 10 and 5 with 4 already received give 11.
                var totalQuantity = rows.Sum(x => x.MainQuantity)
                                   - rows.SelectMany(x => x.ProductTransactionRows).ToList().Where(xx => !xx.IsDeleted).Sum(xxx => xxx.MainQuantity);

                return totalQuantity;
            }
        }

        /// <summary>
        /// The offsets 0–6, 7–13, 14–20, 21–27 and 28 onward do not overlap, and each label uses
        /// the same offsets as its quantity.
        /// </summary>
        public string PurchaseOrdersIn7DaysLabel { get { return GetDateSpanLabel(0, 6); } }
        public decimal PurchaseOrdersIn7Days { get { return PurchaseOrderRowsBetweenDates(0, 6); } }

        public string PurchaseOrdersIn14DaysLabel { get { return GetDateSpanLabel(7, 13); } }
        public decimal PurchaseOrdersIn14Days { get { return PurchaseOrderRowsBetweenDates(7, 13); } }

        public string PurchaseOrdersIn21DaysLabel { get { return GetDateSpanLabel(14, 20); } }
        public decimal PurchaseOrdersIn21Days { get { return PurchaseOrderRowsBetweenDates(14, 20); } }

        public string PurchaseOrdersIn28DaysLabel { get { return GetDateSpanLabel(21, 27); } }
        public decimal PurchaseOrdersIn28Days { get { return PurchaseOrderRowsBetweenDates(21, 27); } }

        public string PurchaseOrdersOver28DaysLabel { get { return GetDateSpanLabel(28); } }
        public decimal PurchaseOrdersOver28Days { get { return PurchaseOrderRowsBetweenDates(28, null); } }

        /// <summary>
        /// Adds late arrivals to the five windows.
        /// </summary>
        public decimal PurchaseOrdersIncoming => PurchaseOrdersIn7Days + PurchaseOrdersIn14Days + PurchaseOrdersIn21Days + PurchaseOrdersIn28Days + PurchaseOrdersOver28Days + LateArrivalsQuantity;

        /// <summary>
        /// The comparison is inclusive: with an alarm stock of 20, a stock of exactly 20 already
        /// raises the flag.
        /// </summary>
        public bool IsPrevisionUnderAlarmStock => IsElaboratingByProduct &&
                                                  !Entity.AlarmStock.IsNullOrZero() &&
                                                  InternalDepositsStock <= Entity.AlarmStock;

        public bool IsPrevisionUnderMinimumStock => IsElaboratingByProduct &&
                                                    !Entity.MinimumStock.IsNullOrZero() &&
                                                    InternalDepositsStock <= Entity.MinimumStock;
    }
}
