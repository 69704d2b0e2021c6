/*
 * Fills a board widget with the open sales order rows due to ship soon. They are loaded when
 * PopulateData is called and published through a notifying property.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    /// <summary>
    /// The open sales order rows to ship by the end of the coming week, late ones included, the
    /// earliest first.
    /// </summary>
    public class OrdersToDeliverBoardWidgetViewModel : BoardWidgetViewModel
    {
        private List<SalesOrderRow> _ordersToDeliver;

        public List<SalesOrderRow> OrdersToDeliver
        {
            get => _ordersToDeliver;
            set
            {
                _ordersToDeliver = value;
                NotifyPropertyChanged(nameof(OrdersToDeliver));
            }
        }

        public OrdersToDeliverBoardWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model, null)
        {
        }

        public OrdersToDeliverBoardWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model, UserControl userControl) : base(editableListViewModel, model, userControl)
        {
        }

        public override void PopulateData()
        {
            // The cut-off is midnight at the start of the eighth day. If today is Monday, until is
            // the next Monday at 00:00, and with the strict less-than below, rows up to Sunday are
            // kept, while any past date still qualifies.
            var until = DateTime.Today.AddDays(7);
            // Order.Customer and Product are eager-loaded for display. AsNoTracking leaves the
            // rows detached, so edits to them are not saved by this context. Assigning the
            // property replaces the whole list at once.
            OrdersToDeliver = DbContext.SalesOrderRows.Include("Order.Customer").Include("Product")
                .Where(x => !x.IsDeleted && !x.IsClosed && !x.Order.IsDeleted && x.ShippingDate < until)
                .OrderBy(x => x.ShippingDate)
                .AsNoTracking()
                .ToList();
        }
    }
}
