/*
 * WPF user control whose second constructor builds a DeliveryAddViewModel from a collection of
 * delivery models and a father id, then sets it as data context before loading the XAML.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Deliveries;

namespace ERP.Core.UserControls.Deliveries
{
    public partial class DeliveryAdd : UserControl, DynaUserControl
    {
        public DeliveryAdd() => this.InitializeComponent();

        public DeliveryAdd(ObservableCollection<DeliveryModel> modelsList, int fatherId) 
        {
            this.DataContext = new DeliveryAddViewModel(modelsList, fatherId);
            this.InitializeComponent();
        }
    }
}
