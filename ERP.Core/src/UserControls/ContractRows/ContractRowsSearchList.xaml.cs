/*
 * Code-behind that only loads the XAML of the contract rows search list.
 */
using ERP.Core.ViewModels.ContractRows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ContractRows
{
    /// <summary>
    /// Interaction logic for ContractRowsSearchList.xaml
    /// </summary>
    public partial class ContractRowsSearchList : UserControl, DynaUserControl
    {
        public ContractRowsSearchList()
        {
            InitializeComponent();
        }
    }
}
