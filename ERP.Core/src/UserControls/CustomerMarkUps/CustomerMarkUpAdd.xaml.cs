using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CustomerMarkUps
{
    /// <summary>
    /// Interaction logic for CustomerMarkUpAdd.xaml: a customer's new mark-up, under a father
    /// mark-up when one is given.
    /// </summary>
    public partial class CustomerMarkUpAdd : UserControl, DynaUserControl
    {
        public CustomerMarkUpAdd(CustomerMarkUpsInnerEditableListViewModel editableListViewModel, CustomerMarkUpModel model, CustomerMarkUpModel fatherModel)
        {
            this.DataContext = new CustomerMarkUpAddViewModel(editableListViewModel, model, fatherModel);
            InitializeComponent();
        }
    }
}
