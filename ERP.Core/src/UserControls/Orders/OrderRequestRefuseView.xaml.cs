/*
 * Hosts the view for refusing an order request, built from either sheet requests or box requests.
 * Each constructor passes its list and the shared orders-requests object model to the matching
 * OrderRequestRefuseViewModel constructor and then loads the XAML. The overload picked at
 * construction decides which kind of request the view model works on.
 */
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Core.ViewModels.Orders;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ERP.Core.UserControls.Orders
{
    /// <summary>
    /// Interaction logic for OrderRequestRefuseView.xaml
    /// </summary>
    public partial class OrderRequestRefuseView : UserControl
    {
        public OrderRequestRefuseView(List<SheetsRequestWrapper> sheetRequests,global::DynaConnect.DynapackIO.Serialization.ObjectModels.OrdersRequestsObjectModel ordersRequestsObjectModel)
        {
            DataContext = new OrderRequestRefuseViewModel(sheetRequests, ordersRequestsObjectModel);
            InitializeComponent();
        }

        /// <summary>
        /// Same steps as the sheet overload, with box requests in place of sheet requests.
        /// </summary>
        public OrderRequestRefuseView(List<BoxesRequestWrapper> boxRequests, global::DynaConnect.DynapackIO.Serialization.ObjectModels.OrdersRequestsObjectModel ordersRequestsObjectModel)
        {
            DataContext = new OrderRequestRefuseViewModel(boxRequests, ordersRequestsObjectModel);
            InitializeComponent();
        }
    }
}
