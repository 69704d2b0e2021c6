/*
 * Code-behind for the control that adds a contract. The second constructor wraps the owning
 * contracts list view model and a contract model in a ContractAddViewModel. Combo boxes that use
 * the handler below never stay open.
 */
using ERP.Core.ViewModels;
using ERP.Core.Models;

namespace ERP.Core.UserControls.Contracts
{
    public partial class ContractAdd : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ContractAdd()
        {
            InitializeComponent();
        }

        public ContractAdd(ContractsEditableListViewModel editableListViewModel, ContractModel model)
        {
            // The data context is set before InitializeComponent, so markup bindings find the view
            // model as soon as they are created.
            DataContext = new ContractAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        private void Combo_DropDownOpened(object sender, System.EventArgs e)
        {
            var comboBox = (System.Windows.Controls.ComboBox)sender;
            // The list closes as soon as it opens, so no item can be chosen from the drop-down.
            comboBox.IsDropDownOpen = false;
        }
    }
}
