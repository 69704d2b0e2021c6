/*
 * Deletes the order shown in this dialog and refreshes the list it came from. Delete writes a sync
 * log entry for the order's id, then loads the order with its production and sales rows in a new
 * context, removes it and saves. Only after that does it re-filter the source list and close the
 * window. Cancel just closes the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class OrderDeleteViewModel : BaseDeleteViewModel<OrderModel, Order>
    {
        public OrderDeleteViewModel(IEditableListViewModel<OrderModel, Order> editableListViewModel, OrderModel model) :
            base(editableListViewModel, model)
        {

        }

        public override void Delete()
        {
            // The log entry goes through the shared App.DatabaseContext before the delete starts,
            // separately from the local context below.
            SyncDataLog.Write(App.DatabaseContext, DrDataTransferClass.C, Model.Entity.Id);

            using (var _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                _dbContext.Configuration.LazyLoadingEnabled = false;
                // With lazy loading off, these includes load the child rows into the context with
                // the order before Remove runs; First throws if no order has this id.
                Order order = _dbContext.Orders.Include("ProductionOrderRows")
                                                                .Include("ProductionOrderRows.ReservationRows")
                                                                .Include("ProductionOrderRows.Requirements")
                                                                .Include("ProductionOrderRows.ProductionOrderRowRoutings")
                                                                .Include("ProductionOrderRows.ProductionOrderRowRoutings.ProductionOrderRowRoutingMaterials")
                                                                .Include("SalesOrderRows")
                                                                .Include("SalesOrderRows.Charges")
                                                                .Include("SalesOrderRows.Deliveries").Where(x => x.Id == Model.Entity.Id).First();
                _dbContext.Orders.Remove(order);
                _dbContext.SaveChanges();
            }

            // Runs after SaveChanges, so the filtered list is rebuilt once the order is gone.
            SourceEditableListViewModel.Filter();
            WindowsManager.CloseWindow();
        }

        public override void Cancel()
        {
            CloseDialog();
        }
    }
}
