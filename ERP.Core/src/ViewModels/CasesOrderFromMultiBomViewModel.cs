using ERP.Core.Models;
using ERP.Database;
using System;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// A new cases order made from a multi-BOM screen: the cases order add screen over a new order
    /// in the multi-BOM's context; the caller sets the customer and the multi-BOM.
    /// </summary>
    public class CasesOrderFromMultiBomViewModel : CasesOrderAddViewModel
    {
        /// <summary>
        /// The multi-BOM the order is made from; the order takes it and its product.
        /// </summary>
        public int? MultiBomId
        {
            get => Model.Entity.MultiBomId;
            set
            {
                Model.Entity.MultiBomId = value;
                Model.Entity.MultiBomProductId = value == null ? null : DbContext.MultiBoms.Where(x => x.Id == value).Select(x => (int?)x.ProductId).FirstOrDefault();
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The quantity the order is made for (a quote row's, when made from a quote).
        /// </summary>
        public decimal Quantity { get; set; }

        public int? DestinationId { get; set; }

        /// <summary>
        /// Handed the order made by <see cref="CreateOrder"/>.
        /// </summary>
        public Action<Order> CustomCallback { get; set; }

        /// <summary>
        /// Makes the order of the multi-BOM for the customer, quantity and destination set, without
        /// the window (internal assembly), and hands it to <see cref="CustomCallback"/>.
        /// </summary>
        public void CreateOrder()
        {
            var customer = DbContext.Customers.First(x => x.Id == CustomerId);
            using (var multiBomModel = new MultiBomModel(DbContext.MultiBoms.First(x => x.Id == MultiBomId)))
            {
                var order = OrderModel.CreateOrderFromMultiBom(Models.MultiBomAssemblyType.Internal, multiBomModel, Quantity, customer, DestinationId, Window, DbContext);
                CustomCallback?.Invoke(order);
            }
        }

        public CasesOrderFromMultiBomViewModel(OrdersEditableListViewModel ordersEditableListViewModel, ErpDatabaseContainer dbContext)
            : base(ordersEditableListViewModel, new OrderModel(new Order { Date = DateTime.Today }))
        {
            if (dbContext != null)
                DbContext = dbContext;
        }
    }
}
