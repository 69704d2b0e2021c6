/*
 * Code-behind for the contracts editable list. The parameterless constructor creates its own
 * ContractsEditableListViewModel, passing true, before it loads the markup.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using Application = System.Windows.Application;

namespace ERP.Core.UserControls.Contracts
{
    public partial class ContractsEditableList : UserControl, DynaUserControl
    {
        public ContractsEditableList()
        {
            DataContext = new ContractsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
