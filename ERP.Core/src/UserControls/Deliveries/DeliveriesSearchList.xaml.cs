/*
 * WPF user control whose second constructor sets as data context a DeliveriesSearchListViewModel
 * made from a delivery id and an optional window, which defaults to null; the parameterless one
 * only loads the XAML.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Deliveries
{
    public partial class DeliveriesSearchList : UserControl, DynaUserControl
    {
        public DeliveriesSearchList() => this.InitializeComponent();

        public DeliveriesSearchList(int deliveryId, DynaWindow dynaWindow = null) 
        {
            this.DataContext = new DeliveriesSearchListViewModel(deliveryId, dynaWindow);
            this.InitializeComponent();
        }
    }
}
