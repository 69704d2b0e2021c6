/*
 * Code-behind that only loads the XAML of the container search list and sets no DataContext.
 */
using ERP.Core.ViewModels.Containers;
using ERP.Core.ViewModels.ContractRows;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Containers
{
    /// <summary>
    /// Interaction logic for ContainersDynaSearchList.xaml
    /// </summary>
    public partial class ContainersDynaSearchList : UserControl
    {
        public ContainersDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
