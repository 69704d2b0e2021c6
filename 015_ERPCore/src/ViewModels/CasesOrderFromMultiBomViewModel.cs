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

        public CasesOrderFromMultiBomViewModel(OrdersEditableListViewModel ordersEditableListViewModel, ErpDatabaseContainer dbContext)
            : base(ordersEditableListViewModel, new OrderModel(new Order { Date = DateTime.Today }))
        {
            if (dbContext != null)
                DbContext = dbContext;
        }
    }
}
