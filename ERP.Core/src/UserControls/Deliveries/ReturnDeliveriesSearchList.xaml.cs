/*
 * WPF user control whose second constructor passes a delivery id, false and an optional window to
 * DeliveriesSearchListViewModel and sets the result as data context; the parameterless one only
 * loads the XAML.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Deliveries
{
    public partial class ReturnDeliveriesSearchList : UserControl, DynaUserControl
    {
        public ReturnDeliveriesSearchList() => this.InitializeComponent();

        public ReturnDeliveriesSearchList(int deliveryId, DynaWindow dynaWindow = null) 
        {
            this.DataContext = new DeliveriesSearchListViewModel(deliveryId, false, dynaWindow);
            this.InitializeComponent();
        }
    }
}
