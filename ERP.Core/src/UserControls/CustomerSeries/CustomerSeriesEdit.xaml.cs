using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels.CustomerSeries;

namespace ERP.Core.UserControls.CustomerSeries
{
    /// <summary>
    /// Interaction logic for CustomerSeriesEdit.xaml: a customer's terms for one series.
    /// </summary>
    public partial class CustomerSeriesEdit : UserControl, DynaUserControl
    {
        public CustomerSeriesEdit(CustomerSeriesInnerEditableListViewModel editableListViewModel, CustomerSeriesModel model)
        {
            this.DataContext = new CustomerSeriesEditViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
