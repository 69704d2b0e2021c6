/*
 * Supplies a board widget with purchase-order figures; each getter runs one count query through a
 * fresh database context that it disposes afterwards, so the values are recomputed on every read.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates.Base;
using ERP.Database;
using ERP.Domain;
using System;
using System.Linq;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    public class PurchaseOrdersBoardWidgetViewModel : BoardWidgetViewModel
    {
        /// <summary>
        /// Today first, then back one day per element, each at midnight: element 0 is today and
        /// element 6 is six days ago.
        /// </summary>
        public virtual DateTime[] Last7Days
        {
            get
            {
                return Enumerable.Range(0, 7).Select(i => DateTime.Now.Date.AddDays(-i)).ToArray();
            }
        }

        /// <summary>
        /// Counts purchase order rows, not orders, that are neither closed nor deleted; the int
        /// count is returned widened to decimal.
        /// </summary>
        public decimal OpenedPurchaseOrders
        {
            get
            {
                using (ErpDatabaseContainer _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    _dbContext.Configuration.LazyLoadingEnabled = false;

                    return (from x in _dbContext.PurchaseOrderRows
                                   where x.IsClosed == false && x.IsDeleted == false
                                   select x).Count();
                }
            }
        }

        /// <summary>
        /// Counts non-deleted rows due on or before today that have no non-deleted linked product
        /// transaction row; a row whose links are all deleted still counts.
        /// </summary>
        public decimal DelayedPurchaseOrders
        {
            get
            {
                using (ErpDatabaseContainer _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    _dbContext.Configuration.LazyLoadingEnabled = false;

                    return (from x in _dbContext.PurchaseOrderRows.Include(nameof(PurchaseOrderRow.ProductTransactionRows))
                            where x.DeliveryDate <= DateTime.Today && x.IsDeleted == false && x.ProductTransactionRows.Any(y => y.IsDeleted == false) == false
                            select x).Count();
                }
            }
        }


        public PurchaseOrdersBoardWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model, null)
        {

        }

        public PurchaseOrdersBoardWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model, System.Windows.Controls.UserControl userControl) : base(editableListViewModel, model, userControl)
        {

        }
    }
}
