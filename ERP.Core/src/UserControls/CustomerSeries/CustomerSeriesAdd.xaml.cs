using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels.CustomerSeries;

namespace ERP.Core.UserControls.CustomerSeries
{
    /// <summary>
    /// Interaction logic for CustomerSeriesAdd.xaml: a customer's terms for one series.
    /// </summary>
    public partial class CustomerSeriesAdd : UserControl, DynaUserControl
    {
        public CustomerSeriesAdd(CustomerSeriesInnerEditableListViewModel editableListViewModel, CustomerSeriesModel model)
        {
            this.DataContext = new CustomerSeriesAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
