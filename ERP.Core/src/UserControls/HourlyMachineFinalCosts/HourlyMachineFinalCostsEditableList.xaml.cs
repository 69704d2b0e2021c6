/*
 * Code-behind that creates its view model, passing true, as DataContext before
 * InitializeComponent, so XAML bindings resolve against it at once.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.HourlyMachineFinalCosts
{
    /// <summary>
    /// Lógica de interacción para HourlyMachineFinalCostsEditableList.xaml
    /// </summary>
    public partial class HourlyMachineFinalCostsEditableList : UserControl, DynaUserControl
    {
        public HourlyMachineFinalCostsEditableList()
        {
            DataContext = new HourlyMachineFinalCostsEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
